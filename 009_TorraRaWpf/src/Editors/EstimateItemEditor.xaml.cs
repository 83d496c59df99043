/*
 * Edits one estimate item in a modal dialog through a proposal copy, so the item changes only when
 * OK is accepted and the input is valid.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Windows;
using TorraRa.Model;

namespace TorraRa.Wpf.Editors;

public partial class EstimateItemEditor : UserControl
{
    public EstimateItemEditor() => InitializeComponent();

    /// <summary>
    /// The dialog polls this through IsOkAllowed, so OK stays disabled while any field has an
    /// error.
    /// </summary>
    private bool IsValid =>
        DataContext is EstimateItemProposal proposal && !proposal.GetErrors().Any();

    public static bool? Edit(Window owner, EstimateItem item, string title, string okButtonCaption)
    {
        // Edits go to this copy; cancelling leaves the item untouched.
        var proposal = EstimateItemProposal.LoadFrom(item);

        var editor = new EstimateItemEditor { DataContext = proposal };
        var dialog = new DialogWindow(editor)
        {
            Title = title,
            SizeToContent = SizeToContent.WidthAndHeight,
            ResizeMode = ResizeMode.NoResize,
            IsOkAllowed = () => editor.IsValid,
            OkAction = dialog =>
            {
                // SaveTo parses the text fields, which is safe here only because OK required
                // IsValid.
                proposal.SaveTo(item);
                dialog.DialogResult = true;
            },
        };
        dialog.OkButton.Content = okButtonCaption;

        // Returns true after OK and whatever ShowDialog gives otherwise, such as a cancel.
        return dialog.ShowDialog(owner);
    }
}
