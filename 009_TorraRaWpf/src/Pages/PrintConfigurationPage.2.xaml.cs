/*
 * Page for managing a context's print configurations, shown in a tree that holds a placeholder
 * item when the list is empty. The tree's selection determines CurrentPrintConfiguration, which is
 * saved on the context as the last used configuration and reselected when the page loads. Cut,
 * copy and paste move configurations through the clipboard, and a pasted configuration is renamed
 * to avoid clashing with existing names. Print preview and PDF export both build a report document
 * from the current configuration. Both are enabled only for a Report context with at least one
 * section.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Windows.Messaging;
using BriroZo.Windows.WindowsCE.Dialogs;
using BriroZo.Wpf;
using BriroZo.Wpf.Collections;
using TorraRa.Model;
using TorraRa.Model.Printing;
using TorraRa.Printing;
using TorraRa.Wpf.Windows;
using PrintDialog = System.Windows.Controls.PrintDialog;
using TorraRa.Wpf.ProxyWrappers;
using BriroZo.Windows.IO;
using TorraRa.Wpf.Editors;
using BriroZo.Wpf.Placeholders;
using TorraRa.Wpf.Editors.PrintSectionEditors;
using MigraDoc.DocumentObjectModel;
using PdfSharp.Pdf;
using TorraRa.Wpf.Controls;
using BriroZo.Windows.Process.Start;
using MigraDoc.Rendering;


namespace TorraRa.Wpf.Pages;


/// <summary>
/// Interaction logic for PrintConfigurationPage.xaml
/// </summary>
public partial class PrintConfigurationPage : PageBase {
	/// <summary>
	/// The standard Save command is bound to PDF export rather than to saving the context.
	/// </summary>
	private void InitializeCommands() {
		CommandBindings.Add(ApplicationCommands.Cut,          CutCopy_Executed, CutCopy_CanExecute);
		CommandBindings.Add(ApplicationCommands.Copy,         CutCopy_Executed, CutCopy_CanExecute);
		CommandBindings.Add(ApplicationCommands.Paste,        Paste_Executed,   Paste_CanExecute);
		CommandBindings.Add(ApplicationCommands.PrintPreview, PrintPreview_Executed, PrintPreview_CanExecute);
		CommandBindings.Add(ApplicationCommands.Save, SaveAsPDF_Executed, SaveAsPDF_CanExecute);
	}

	#region Cut/Copy/Paste Command Handlers

	private void CutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		e.Handled = true;
		// The command parameter, not the tree selection, decides what gets copied, so it must be a
		// PrintConfiguration.
		e.CanExecute =  e.Parameter is PrintConfiguration;
	}

	private void CutCopy_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;
		if (e.Parameter is not PrintConfiguration pc) return;

		ClipboardHelper.SetData(pc);

		// Cut first places the configuration on the clipboard the same way as Copy, then removes
		// it from the context.
		var isCut = e.Command == ApplicationCommands.Cut;
		if(isCut) {
			Context.PrintConfigurations.Remove(pc);
		}
	}

	private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		e.Handled    = true;
		e.CanExecute = ClipboardHelper.ContainsData<PrintConfiguration>();
	}

	private void Paste_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		if (!ClipboardHelper.TryGetData<PrintConfiguration>(out var dmc)) return;

		// The name is made unique against the configurations already present, so pasting a copy
		// into the context it came from does not duplicate a name.
		var existingNames = Context.PrintConfigurations.Select((x) => x.Name).ToList();
		dmc.Name = dmc.Name.MakeUnique(existingNames);

		Context.PrintConfigurations.Add(dmc);
	}

	/// <summary>
	/// True only when a configuration is selected, its context is a Report, and it has at least one
	/// report section; preview and PDF export share this check.
	/// </summary>
	private bool ReportCanBuild {
		get {
			var pc = CurrentPrintConfiguration;
			return pc != null && pc.Context is Report && pc.ReportSections.Count > 0;
		}
	}

	private void PrintPreview_CanExecute(object? sender, CanExecuteRoutedEventArgs e) {
		e.Handled    = true;
		e.CanExecute = ReportCanBuild;
	}

	private void PrintPreview_Executed(object? sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		var pc = CurrentPrintConfiguration;
		if(pc is null)
			return;

		// Building the document can take a while, so a wait cursor is shown until the preview page
		// has been pushed.
		using(new WaitCursor()) {
			var builder = new ReportBuilder(pc);
			var doc = builder.Document;

			var preview = new ReportPreviewPage(doc, pc.Name, "Close");

			// The preview is pushed onto the owning window as new content instead of being opened
			// in a separate window.
			var w = (ContextEditorWindow)Window.GetWindow(this);

			w.PushContent(preview);
		}
	}

	private void SaveAsPDF_CanExecute(object? sender, CanExecuteRoutedEventArgs e) {
		e.Handled    = true;
		e.CanExecute = ReportCanBuild;
	}


	private void SaveAsPDF_Executed(object? sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		using(new WaitCursor()) {
			var pc = CurrentPrintConfiguration;
			var report = pc?.Context as Report;

			if(report is null)
				return;

			// Suggests a name from the report file plus the configuration, e.g. report file
			// House.dat and configuration Full give "House - Full".
			var reportFileName = Path.GetFileNameWithoutExtension(report.Proxy.ContextFile.FullName);
			var initialFileName = reportFileName + " - " + pc.Name;

			var outFile = BriroZo.Wpf.Prompts.SavePrompt("Save as PDF", FileFilter.PdfFiles | FileFilter.AllFiles, null, initialFileName);
			// A null result means the user cancelled the prompt. The document is built only after
			// a file is chosen, so cancelling costs no build.
			if(outFile is null) return;

			var builder = new ReportBuilder(pc);
			var doc     = builder.Document;

			doc.SaveAsPDF(outFile.FullName, false);

			if(BriroZo.Wpf.Prompts.YesNo("View PDF File?", "Would you like to view the PDF file using your default PDF viewer?"))
				outFile.OpenWithDefaultApp();

		}
	}

	#endregion


	/// <summary>
	/// Context is stored before InitializeComponent and the command setup. The preview and PDF
	/// buttons are revealed only for Report contexts, which matches ReportCanBuild.
	/// </summary>
	public PrintConfigurationPage(Context context) : base(context) {
		Context = context;
		DataContext = context;
		InitializeComponent();
		InitializeCommands();

		if(context is Report) {
			PreviewButton.Visibility  = Visibility.Visible;
			SaveAsPdfButton.Visibility = Visibility.Visible;
		}

		CategoryGroupingLevelsCombo.Context = context;
		// The placeholder wrapper lets the tree show an entry for an empty list. GetEditorForItem
		// and CurrentPrintConfiguration unwrap it through AssociatedObject.
		MainPrintConfigurationsTree.ItemsSource = context.PrintConfigurations.WithNoItemsPlaceholder();
	}

	#region Public Properties

	public Context Context { get; }

	#endregion

	protected override void OnLoaded() {
		base.OnLoaded();

		// If the last used configuration has a generated tree container, it is selected, expanded
		// and focused. Otherwise, for example when there is none or its container does not exist
		// yet, EnsureSelection picks an item instead.
		var lru = Context.LastUsedPrintConfiguration;

		if((lru is not null) &&
						   (MainPrintConfigurationsTree.ItemContainerGenerator.ContainerFromItem(lru) is TreeViewItem tvi)) {
			tvi.IsSelected = true;
			tvi.IsExpanded = true;
			MainPrintConfigurationsTree.Focus();
		} else {
			// Try to find and select the first item in the tree
			MainPrintConfigurationsTree.EnsureSelection();
		}
	}

	/// <summary>
	/// Unwraps a placeholder to its associated object, then chooses an editor by the item's type.
	/// Unknown items, null included, get a centred "Nothing Selected" text.
	/// </summary>
	[InUse("GetEditorForItem", "Used by inline converter")]
	private object GetEditorForItem(object value) {
		var actual = (value as NoItemsPlaceholder)?.AssociatedObject ?? value;

		return actual switch {
			PrintConfiguration printConfiguration => new PrintConfigurationEditor(printConfiguration),

			// Section Editors

			LicensesAffiliationsCertificationsSection licensesAffiliationsCertificationsSection => new LicensesAffiliationsCertificationsSectionEditor(licensesAffiliationsCertificationsSection),
			CoverPageSection                          coverPageSection                          => new CoverPageSectionEditor(coverPageSection),
			DocumentSection                           documentSection                           => new DocumentSectionEditor(documentSection),
			GeneralInfoSection                        generalInfoSection                        => new GeneralInfoSectionEditor(generalInfoSection),
			LargeImagesSection                        largeImagesSection                        => new LargeImagesSectionEditor(largeImagesSection),
			NarrativesSection                         narrativesSection                         => new NarrativesSectionEditor(narrativesSection),
			SummarySection                            summarySection                            => new SummarySectionEditor(summarySection),
			TableOfContentsSection                    tableOfContentsSection                    => new TableOfContentsSectionEditor(tableOfContentsSection),
			_                                                                                   => new TextBlock { Text = "Nothing Selected", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }
		};
	}

	/// <summary>
	/// Resolves the selected tree item to its configuration: a configuration directly, a section
	/// through its owning collection, and a placeholder through its associated object. Anything
	/// else gives null.
	/// </summary>
	public PrintConfiguration? CurrentPrintConfiguration => MainPrintConfigurationsTree.SelectedItem switch {
		PrintConfiguration pc                                    => pc,
		ReportSectionInfo reportSectionInfo                      => reportSectionInfo.OwningCollection?.PrintConfiguration,
		NoItemsPlaceholder noItemsPlaceholder                    => noItemsPlaceholder.AssociatedObject as PrintConfiguration,
		_                                                        => null
	};

	/// <summary>
	/// Runs on every selection change, so selecting something that resolves to no configuration
	/// records null as the last used one.
	/// </summary>
	private void ReportTemplatesTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
		Context.LastUsedPrintConfiguration = CurrentPrintConfiguration;
	}
}
