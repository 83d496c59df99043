/*
 * Code-behind for a panel that edits a large images section. It uses the section as the data
 * context and keeps the images-per-row combo in step with the section by hand.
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
        #region Constructors
        public LargeImagesSectionEditor(LargeImagesSection largeImagesSection)
        {
            DataContext = largeImagesSection;
            LargeImagesSection = largeImagesSection;
            InitializeComponent();

            // Runs after InitializeComponent because the combo exists only then. The stored
            // ImagesPerRow is used directly as the item index, so the combo's item order must
            // match those values.
            ImagesPerRowCombo.SelectedIndex = largeImagesSection.ImagesPerRow;
        }
        #endregion
        #region Public properties
        public LargeImagesSection LargeImagesSection { get; }
        #endregion
        #region Event handlers
        private void ImagesPerRowCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Writes the selected index back unchanged. When the constructor sets the index, this
            // handler also runs and stores the same value again.
            LargeImagesSection.ImagesPerRow = ImagesPerRowCombo.SelectedIndex;
        }
        #endregion
    }
}
