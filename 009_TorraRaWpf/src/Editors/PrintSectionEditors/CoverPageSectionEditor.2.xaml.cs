/*
 * Editor panel for a CoverPageSection, which serves as the DataContext; three reset buttons
 * restore the title, the property-of text and the footer text to the section's default values.
 */
using System.Windows;
using System.Windows.Controls;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors
{
    /// <summary>
    /// Interaction logic for CoverPageSectionEditor.xaml
    /// </summary>
    public partial class CoverPageSectionEditor : DockPanel
    {
        public CoverPageSectionEditor(CoverPageSection coverPageSection)
        {
            // The DataContext is assigned before InitializeComponent, so the XAML bindings find
            // the section as soon as they are created.
            DataContext = coverPageSection;
            CoverPageSection = coverPageSection;
            InitializeComponent();
        }
        public CoverPageSection CoverPageSection { get; }

        private void ResetTitle_Click(object sender, RoutedEventArgs e) => CoverPageSection.Title = CoverPageSection.DefaultTitle;

        private void ResetPropertyOf_Click(object sender, RoutedEventArgs e) => CoverPageSection.PropertyOfText = CoverPageSection.DefaultPropertyOfText;

        private void ResetFooter_Click(object sender, RoutedEventArgs e) => CoverPageSection.FooterText = CoverPageSection.DefaultFooterText;
    }
}
