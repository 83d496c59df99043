/*
 * Editor panel for a GeneralInfoSection; the section is set as the DataContext before
 * InitializeComponent, so the XAML bindings edit it directly.
 */
using System.Windows.Controls;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors
{
    /// <summary>
    /// Interaction logic for GeneralInfoSectionEditor.xaml
    /// </summary>
    public partial class GeneralInfoSectionEditor : DockPanel
    {
        public GeneralInfoSectionEditor(GeneralInfoSection generalInfoSection)
        {
            DataContext = generalInfoSection;
            GeneralInfoSection = generalInfoSection;
            InitializeComponent();
        }
        public GeneralInfoSection GeneralInfoSection { get; }
    }
}
