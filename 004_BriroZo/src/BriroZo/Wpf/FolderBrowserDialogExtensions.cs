/*
 * Gives the folder browser dialog a ScrollSelectionIntoView extension method.
 */
using System.Windows.Forms;

namespace BriroZo.Wpf;

public static class FolderBrowserDialogExtensions
{
    public static void ScrollSelectionIntoView(this FolderBrowserDialog folderBrowserDialog)
    {
    }
}
