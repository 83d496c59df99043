using System.Windows.Controls;
using BriroZo.Core;
using BriroZo.Wpf.Extensions;

namespace BriroZo.Wpf.Controls;

public static class Hacks
{
    public static void FixInitialMinLinesLayoutIssue(this TextBox textBox)
    {
        // This fixes a bug that occurs when a text box initially shows a scrollbar but it not scrollable.
        Globals.Post(() =>
        {
            // The text is swapped for one character, laid out, then restored, so the user's text
            // ends up unchanged.
            var tempText = textBox.Text;
            textBox.Text = "X";
            textBox.UpdateLayout();
            textBox.Text = tempText;
        });
    }
}
