/*
 * Declares an extension method on the Windows Forms folder browser dialog.
 */
using System.Windows.Forms;

namespace BriroZo.Wpf;

public static class FolderBrowserDialogExtensions
{
	public static void ScrollSelectionIntoView(this FolderBrowserDialog folderBrowserDialog)
	{
	}
}
