/*
 * Code-behind for a panel that edits a document section. It keeps the section as a property and
 * sets it as the data context before loading the XAML, so bindings resolve against it.
 */
using System.Windows;
using System.Windows.Controls;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

/// <summary>
/// Interaction logic for DocumentSectionEditor.xaml
/// </summary>
public partial class DocumentSectionEditor : DockPanel
{
    #region Constructors
    public DocumentSectionEditor(DocumentSection documentSection)
    {
        DataContext = documentSection;
        DocumentSection = documentSection;
        InitializeComponent();
    }
    #endregion
    #region Public properties
    public DocumentSection DocumentSection { get; }
    #endregion
}
