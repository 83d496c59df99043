/*
 * Code-behind for a panel that edits a general info section. It holds the section as a property
 * and makes it the data context before the XAML loads, so the markup's bindings target it.
 */
using System.Windows;
using System.Windows.Controls;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

/// <summary>
/// Interaction logic for GeneralInfoSectionEditor.xaml
/// </summary>
public partial class GeneralInfoSectionEditor : DockPanel
{
    #region Constructors
    public GeneralInfoSectionEditor(GeneralInfoSection generalInfoSection)
    {
        DataContext = generalInfoSection;
        GeneralInfoSection = generalInfoSection;
        InitializeComponent();
    }
    #endregion
    #region Public properties
    public GeneralInfoSection GeneralInfoSection { get; }
    #endregion
}
