/*
 * Editor panel for a DocumentSection; the section is the DataContext and the XAML bindings edit it
 * directly, so no code-behind logic is needed.
 */
using System.Windows.Controls;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors
{
    /// <summary>
    /// Interaction logic for DocumentSectionEditor.xaml
    /// </summary>
    public partial class DocumentSectionEditor : DockPanel
    {
        public DocumentSectionEditor(DocumentSection documentSection)
        {
            DataContext = documentSection;
            DocumentSection = documentSection;
            InitializeComponent();
        }
        public DocumentSection DocumentSection { get; }
    }
}
