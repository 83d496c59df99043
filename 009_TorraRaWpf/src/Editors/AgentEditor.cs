#region

using System.Windows.Controls;

#endregion

namespace TorraRa.Wpf.Editors;

/// <summary>
/// An editor for an Agent.
/// </summary>
public partial class AgentEditor : UserControl
{
    #region Construction

    /// <summary>
    /// All of this editor's content comes from the XAML loaded here.
    /// </summary>
    public AgentEditor()
    {
        InitializeComponent();
    }

    #endregion
}
