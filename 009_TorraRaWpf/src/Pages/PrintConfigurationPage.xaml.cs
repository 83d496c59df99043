/*
 * Lets the user browse and edit a context's print configurations and, when the context is a
 * Report, preview them or save them as PDF. The constructor binds a tree of configurations to a
 * presenter whose content comes from converting the selected item into a matching editor. Command
 * bindings copy, cut and paste whole configurations through the clipboard. Print preview and
 * save-as-PDF run the same chain of checks before building a document with ReportBuilder.
 * CurrentPrintConfiguration maps any selection to its configuration, and the command handlers
 * share it.
 */
using BriroZo.Core;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using BriroZo.Wpf;
using BriroZo.Windows.IO;
using BriroZo.Wpf.Collections;
using BriroZo.Wpf.Placeholders;
using TorraRa.Model;
using TorraRa.Model.Printing;
using TorraRa.Printing;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Editors;
using TorraRa.Wpf.Editors.PrintSectionEditors;
using TorraRa.Wpf.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MigraDoc.Rendering;
using MigraDoc.DocumentObjectModel;

namespace TorraRa.Wpf.Pages;

public partial class PrintConfigurationPage : PageBase
{
	public Context Context { get; }
	
	#region Initialization ..................................................................

	public PrintConfigurationPage(Context context) : base(context)
	{
		Context = context;
		// DataContext is set before InitializeComponent, so bindings created while the XAML loads
		// already see the context.
		DataContext = context;
		InitializeComponent();
		InitializeCommands();

		// The preview and PDF buttons are shown only for a Report; otherwise they keep the
		// visibility the XAML gives them.
		if (context is Report)
		{
			PreviewButton.Visibility = Visibility.Visible;
			SaveAsPdfButton.Visibility = Visibility.Visible;
		}

		NarrativeTocLevelsCombo.Context = context;
		// The tree can contain NoItemsPlaceholder entries, which GetEditorForItem and
		// CurrentPrintConfiguration unwrap through AssociatedObject.
		MainPrintConfigurationsTree.ItemsSource = context.PrintConfigurations.WithNoItemsPlaceholder();
		// The right pane shows the editor for the selected configuration or section.
		MainContentPresenter.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding(nameof(TreeView.SelectedItem))
		{
			Source = MainPrintConfigurationsTree,
			Converter = new BriroZo.Wpf.Converters.InlineConverter { Convert = GetEditorForItem }
		});
	}

	protected override void OnLoaded()
	{
		base.OnLoaded();
		// Reselects the configuration last used for preview or PDF. If its container has not been
		// generated, ContainerFromItem yields null and the default selection is used instead.
		if (Context is Report { LastUsedPrintConfiguration: { } printConfiguration } && 
			MainPrintConfigurationsTree.ItemContainerGenerator.ContainerFromItem(printConfiguration) is TreeViewItem treeViewItem)
		{
			treeViewItem.IsSelected = true;
			treeViewItem.IsExpanded = true;
			MainPrintConfigurationsTree.Focus();
			// Returning here keeps EnsureSelection from overriding the restored selection.
			return;
		}
		MainPrintConfigurationsTree.EnsureSelection();
	}

	[InUse(nameof(GetEditorForItem), "Used by inline converter")]
	object GetEditorForItem(object value)
	{
		// A placeholder is replaced by the object it belongs to, so selecting it shows that
		// object's editor.
		var item = value is NoItemsPlaceholder noItemsPlaceholder ? noItemsPlaceholder.AssociatedObject : value;
		// Switch arms are tested in order, so a type deriving from one listed earlier would get
		// the earlier editor. Anything unmatched, including null, shows a centered message.
		return item switch
		{
			PrintConfiguration printConfiguration => new PrintConfigurationEditor(printConfiguration),
			LicensesAffiliationsCertificationsSection licensesAffiliationsCertificationsSection => new LicensesAffiliationsCertificationsSectionEditor(licensesAffiliationsCertificationsSection),
			CoverPageSection coverPageSection => new CoverPageSectionEditor(coverPageSection),
			DocumentSection documentSection => new DocumentSectionEditor(documentSection),
			EstimateSection estimateSection => new EstimateSectionEditor(estimateSection),
			ProposalSection proposalSection => new ProposalSectionEditor(proposalSection),
			GeneralInfoSection generalInfoSection => new GeneralInfoSectionEditor(generalInfoSection),
			LargeImagesSection largeImagesSection => new LargeImagesSectionEditor(largeImagesSection),
			NarrativesSection narrativesSection => new NarrativesSectionEditor(narrativesSection),
			SummarySection summarySection => new SummarySectionEditor(summarySection),
			TableOfContentsSection tableOfContentsSection => new TableOfContentsSectionEditor(tableOfContentsSection),
			_ => new TextBlock() {Text = "Nothing Selected", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center},
		};
	}

	/// <summary>
	/// A section resolves to the configuration of its owning collection, and yields null when that
	/// collection is absent.
	/// </summary>
	public PrintConfiguration? CurrentPrintConfiguration => 
		MainPrintConfigurationsTree.SelectedItem switch
		{
			PrintConfiguration printConfiguration => printConfiguration,
			ReportSectionInfo reportSectionInfo => reportSectionInfo.OwningCollection?.PrintConfiguration,
			NoItemsPlaceholder noItemsPlaceholder => noItemsPlaceholder.AssociatedObject as PrintConfiguration,
			_ => null
		};

	#endregion

	#region Commands ........................................................................

	void InitializeCommands()
	{
		// Save is routed to the PDF export, not to saving the context.
		CommandBindings
			.Add(ApplicationCommands.Cut, CutCopy_Executed, CutCopy_CanExecute)
			.Add(ApplicationCommands.Copy, CutCopy_Executed, CutCopy_CanExecute)
			.Add(ApplicationCommands.Paste, Paste_Executed, Paste_CanExecute)
			.Add(ApplicationCommands.PrintPreview, PrintPreview_Executed, PrintPreview_CanExecute)
			.Add(ApplicationCommands.Save, SaveAsPDF_Executed, SaveAsPDF_CanExecute)
		;
	}

	void CutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		// Cut and copy act on the command parameter, not on the tree selection.
		e.CanExecute = e.Parameter is PrintConfiguration;
	}

	void CutCopy_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		if (e.Parameter is not PrintConfiguration printConfiguration)
		{
			return;
		}
		ClipboardHelper.SetData(printConfiguration);
		if (e.Command == ApplicationCommands.Cut)
		{
			// Cut is a copy to the clipboard followed by removal from the context.
			Context.PrintConfigurations.Remove(printConfiguration);
		}
	}

	void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = ClipboardHelper.ContainsData<PrintConfiguration>();
	}

	void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		if (!ClipboardHelper.TryGetData<PrintConfiguration>(out var printConfig))
		{
			return;
		}
		// Existing names are gathered before the paste is added, so the pasted name is made unique
		// against every current configuration. Pasting "Standard" when "Standard" already exists
		// gives the copy a different name.
		var names = Context.PrintConfigurations.Select(x => x.Name).ToList();
		printConfig!.Name = printConfig.Name.MakeUnique(names);
		Context.PrintConfigurations.Add(printConfig);
	}
	
	bool ReportCanBuild
	{
		get
		{
			var printConfiguration = CurrentPrintConfiguration;
			// Building needs a configuration of a Report with at least one section.
			return printConfiguration != null && printConfiguration.Context is Report && printConfiguration.ReportSections.Count > 0;
		}
	}
	
	static bool CheckTaxRate(PrintConfiguration printConfiguration)
	{
		var error = EstimateSectionBuilderBase.GetMissingTaxRateError(printConfiguration);
		if (error == null)
		{
			return true;
		}
		Prompts.Error("Tax Rate Required", error);
		return false;
	}
	
	static bool CheckEstimateSection(PrintConfiguration printConfiguration)
	{
		// When no warning tuple comes back the check passes; otherwise the user decides via OK or
		// Cancel.
		if (EstimateSectionBuilderBase.GetEstimateSectionWarning(printConfiguration) is not (var message, var caption))
		{
			return true;
		}
		return Prompts.OkCancelWarning(message, caption);
	}
	
	static bool CheckForIncludedNarratives(Report report)
	{
		if (report.AllNarratives.Any(narrative => narrative.IsIncluded))
		{
			return true;
		}
		return Prompts.OkCancelWarning("No Narratives Included",
			"This report does not have any included narratives. As such, any summary or narrative sections will appear empty.\n\nDo you want to continue?");
	}
	
	static bool CheckForEmptySummarySections(PrintConfiguration printConfiguration, Report report)
	{
		// if report has no included narratives at all, let the included narratives check warn about that
		if (!report.AllNarratives.Any(narrative => narrative.IsIncluded))
		{
			return true;
		}

		var emptySummarySections = SummarySectionBuilder.GetEmptySummarySections(printConfiguration);
		if (emptySummarySections.Count == 0)
		{
			return true;
		}

		// With sections headed A and B, the message lists "• A" and "• B" under the plural header,
		// and the caption is "Empty Summary Sections".
		var names = emptySummarySections.Select(section => "• " + section.Heading);
		var header = emptySummarySections.Count == 1
			? "The following summary section doesn't have any matching narratives and thus will appear empty:"
			: "The following summary sections don't have any matching narratives and thus will appear empty:";
		var message = header + "\n\n" + string.Join("\n", names) + "\n\nDo you want to continue?";
		var caption = emptySummarySections.Count == 1 ? "Empty Summary Section" : "Empty Summary Sections";
		return Prompts.OkCancelWarning(caption, message);
	}

	void PrintPreview_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = ReportCanBuild;
	}
	
	void PrintPreview_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		var printConfiguration = CurrentPrintConfiguration;
		if (printConfiguration?.Context is not Report report)
		{
			return;
		}
		// The checks short-circuit, so the first one that fails stops the rest. A missing tax rate
		// always stops the build, while the others let the user choose to continue.
		if (!CheckTaxRate(printConfiguration) || !CheckEstimateSection(printConfiguration) || !CheckForIncludedNarratives(report) || !CheckForEmptySummarySections(printConfiguration, report))
		{
			return;
		}
		// The wait cursor stays until the method returns, which covers the document build.
		using var _ = new WaitCursor();
		// Recording the configuration lets OnLoaded reselect it when this page loads again.
		report.LastUsedPrintConfiguration = printConfiguration;
		var page = new ReportPreviewPage(new ReportBuilder(printConfiguration).Document, report, printConfiguration.Name, "Close");
		((ContextEditorWindow)Window.GetWindow(this)).PushContent(page);
	}

	void SaveAsPDF_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = ReportCanBuild;
	}

	void SaveAsPDF_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		var printConfiguration = CurrentPrintConfiguration;
		if (printConfiguration?.Context is not Report report)
		{
			return;
		}
		if (!CheckTaxRate(printConfiguration) || !CheckEstimateSection(printConfiguration) || !CheckForIncludedNarratives(report) || !CheckForEmptySummarySections(printConfiguration, report))
		{
			return;
		}
		using var _ = new WaitCursor();
		// For a context file "Smith.rpt" and configuration "Full", the suggested name is "Smith -
		// Full". ContextFile is assumed to be non-null.
		var defaultName = Path.GetFileNameWithoutExtension(report.Proxy.ContextFile!.FullName) + " - " + printConfiguration.Name;
		var fileInfo = Prompts.SavePrompt("Save as PDF", FileFilter.PdfFiles | FileFilter.AllFiles, null, defaultName);
		// Cancelling the dialog leaves LastUsedPrintConfiguration unchanged, because it is set
		// only after a path is chosen.
		if (fileInfo == null)
		{
			return;
		}
		report.LastUsedPrintConfiguration = printConfiguration;
		// The document is built fresh for each export and written to the chosen path before the
		// viewer prompt appears.
		new ReportBuilder(printConfiguration).Document.SaveAsPDF(fileInfo.FullName);
		if (Prompts.YesNo("View PDF File?", "Would you like to view the PDF file using your default PDF viewer?"))
		{
			fileInfo.OpenWithDefaultApp();
		}
	}

	#endregion
}
