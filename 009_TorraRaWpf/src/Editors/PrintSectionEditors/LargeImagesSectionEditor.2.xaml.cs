/*
 * Editor panel for a LargeImagesSection; the images-per-row combo box is kept in step with the
 * section by code rather than by binding.
 */
using System.Windows;
using System.Windows.Controls;

using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors
{
    /// <summary>
    /// Interaction logic for LargeImagesSectionEditor.xaml
    /// </summary>
    public partial class LargeImagesSectionEditor : DockPanel
    {
        public LargeImagesSectionEditor(LargeImagesSection largeImagesSection)
        {
            DataContext = largeImagesSection;

            LargeImagesSection = largeImagesSection;
            InitializeComponent();
            // The combo's selected index is the ImagesPerRow value itself, so index 2 means two
            // images per row and the order of the combo items must match.
            ImagesPerRowCombo.SelectedIndex = largeImagesSection.ImagesPerRow;
        }
        public LargeImagesSection LargeImagesSection { get; }

        private void ImagesPerRowCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) => LargeImagesSection.ImagesPerRow = ImagesPerRowCombo.SelectedIndex;
    }
}
