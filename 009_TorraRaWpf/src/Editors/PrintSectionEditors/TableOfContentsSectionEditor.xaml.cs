/*
 * Hosts the editor panel for a table-of-contents print section, setting the section as data
 * context before InitializeComponent so XAML bindings see it from the start.
 */
using System.Windows.Controls;

using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

/// <summary>
/// Interaction logic for TableOfContentsSectionEditor.xaml
/// </summary>
public partial class TableOfContentsSectionEditor : DockPanel
{
	public TableOfContentsSectionEditor(TableOfContentsSection tableOfContentsSection )
	{
		DataContext = tableOfContentsSection;
		TableOfContentsSection = tableOfContentsSection;
		InitializeComponent();
	}

	public TableOfContentsSection TableOfContentsSection { get; }
}
