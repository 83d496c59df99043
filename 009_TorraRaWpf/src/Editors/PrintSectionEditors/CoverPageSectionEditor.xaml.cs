/*
 * Code-behind for a panel that edits a cover page section. The section serves as both the data
 * context and a property. Three buttons restore the title, the property-of text and the footer to
 * the section's default values.
 */
using System.Windows;
using System.Windows.Controls;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

/// <summary>
/// Interaction logic for CoverPageSectionEditor.xaml
/// </summary>
public partial class CoverPageSectionEditor : DockPanel
{
    #region Constructors
    public CoverPageSectionEditor(CoverPageSection coverPageSection)
    {
        // Set before InitializeComponent, so bindings created while the XAML loads resolve against
        // the section.
        DataContext = coverPageSection;
        CoverPageSection = coverPageSection;
        InitializeComponent();
    }
    #endregion
    #region Public properties
    public CoverPageSection CoverPageSection { get; }
    #endregion
    #region Event handlers
    private void ResetTitle_Click(object sender, RoutedEventArgs e)
    {
        CoverPageSection.Title = CoverPageSection.DefaultTitle;
    }

    private void ResetPropertyOf_Click(object sender, RoutedEventArgs e)
    {
        CoverPageSection.PropertyOfText = CoverPageSection.DefaultPropertyOfText;
    }

    private void ResetFooter_Click(object sender, RoutedEventArgs e)
    {
        CoverPageSection.FooterText = CoverPageSection.DefaultFooterText;
    }
    #endregion
}
