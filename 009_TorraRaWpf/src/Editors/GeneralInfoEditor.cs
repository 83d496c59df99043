/*
 * Shows general information in a modal dialog with only an OK button, sized in inches and
 * remembering its window state under this editor's type.
 */
#region

using BriroZo.Core;
using BriroZo.Wpf.Windows;
using TorraRa.Model;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace TorraRa.Wpf.Editors;

/// <summary>
/// An editor for a GeneralInfo object.
/// </summary>
public partial class GeneralInfoEditor : UserControl
{
    #region Construction

    public static bool Show(Window parentWindow, GeneralInfo generalInfo)
    {
        var editor = new GeneralInfoEditor
        {
            DataContext = generalInfo
        };

        var dialog = new DialogWindow(editor)
        {
            Title = "General Information",
            Width = Globals.Inches(12),
            Height = Globals.Inches(8),
            MinWidth = Globals.Inches(10),
            MinHeight = Globals.Inches(4),
            OkAction = (dialog) =>
            {
                var inspectedBy = generalInfo.InspectedBy;
                // The same person may not stay both inspector and peer reviewer, so a matching
                // reviewer is cleared before closing; a null inspector leaves the reviewer
                // untouched.
                if (inspectedBy != null && generalInfo.PeerReviewedBy == inspectedBy)
                    generalInfo.PeerReviewedBy = null;
                dialog.DialogResult = true;
            }
        };

        WindowStateManager.SetWindowStateKey(dialog, typeof(GeneralInfoEditor));
        dialog.CancelButton.Visibility = Visibility.Collapsed;

        // Closing the window without OK leaves DialogResult null, which becomes false here.
        return dialog.ShowDialog(parentWindow).GetValueOrDefault();
    }

    public GeneralInfoEditor()
    {
        InitializeComponent();
    }

    #endregion
}
