using System;
using System.Linq;
using System.Windows.Controls;

namespace BriroZo.Wpf.Extensions;

public static class TextBoxBaseExtensions
{
    public static void ClearSelection(this TextBox textBox)
    {
        textBox.SelectionLength = 0;
    }
    
    public static void AppendLine(this TextBox textBox, string line)
    {
        textBox.AppendText(line + Environment.NewLine);
    }
    
    public static bool HasSelection(this TextBox textBox)
    {
        return textBox.SelectionLength > 0;
    }
    
    /// <summary>
    /// True when some of the text is selected, but not all of it.
    /// </summary>
    public static bool HasPartialSelection(this TextBox textBox)
    {
        return textBox.SelectionLength > 0 &&
            textBox.SelectionLength < textBox.Text.Length;
    }
    
    public static bool IsAllSelected(this TextBox textBox)
    {
        // Also true for an empty text box, because 0 equals 0.
        return textBox.SelectionLength == textBox.Text.Length;
    }
    
    public static void ToggleSelectedLinePrefix(this TextBox textBox, string linePrefix)
    {
        // Lines are split on '\n' only, so a '\r' stays at the end of its line and comes back when
        // the lines are joined.
        var lines = textBox.Text.Split("\n").ToList();
        int selectionEnd = textBox.SelectionStart + textBox.SelectionLength;
        int startLineIndex = textBox.GetLineIndexFromCharacterIndex(textBox.SelectionStart);
        int endLineIndex = textBox.GetLineIndexFromCharacterIndex(selectionEnd);
        
        // If the end of the selection is exactly at the start of its final line,
        // then ignore that line (take the previous one instead).
        if (startLineIndex != endLineIndex && textBox.GetCharacterIndexFromLineIndex(endLineIndex) == selectionEnd)
        {
            endLineIndex--;
        }

        // If any selected lines don't begin with the string, prepend it to all the selected lines.
        // Otherwise, remove it from these lines.
        bool mustAddPrefix = lines.Select((line, lineIndex) => (line, lineIndex))
            .Where(li => li.lineIndex.IsInRange(startLineIndex, endLineIndex))
            .Any(li => !li.line.StartsWith(linePrefix));
        
        for (var lineIndex = startLineIndex; lineIndex <= endLineIndex; lineIndex++)
        {
            string line = lines[lineIndex];
            if (mustAddPrefix)
            {
                // Add the prefix to the lines that don't have it yet.
                if (!line.StartsWith(linePrefix))
                {
                    lines[lineIndex] = linePrefix + line;
                }
            }
            else
            {
                // Otherwise remove it from all the selected lines (this won't affect any lines that didn't have the prefix).
                if (line.StartsWith(linePrefix))
                {
                    lines[lineIndex] = line.TrimPrefix(linePrefix);
                }
            }
        }
        
        // Update the TextBox and restore selection.
        textBox.Text = lines.Join("\n");
        // Line indexes still match after editing, because only the line contents changed and no
        // line was added or removed.
        int start = textBox.GetCharacterIndexFromLineIndex(startLineIndex);
        selectionEnd = endLineIndex == textBox.LineCount - 1 ? textBox.Text.Length : textBox.GetCharacterIndexFromLineIndex(endLineIndex + 1) - 1;
        int length = selectionEnd - start;
        textBox.Select(start, length);
    }
    
    public static void TrimSelection(this TextBox textBox)
    {
        int index = textBox.SelectionStart;
        int length = textBox.SelectionLength;
        // The span covers the original selection; index and length are adjusted against it and
        // applied to the TextBox only at the end.
        var selectedTextSpan = textBox.SelectedText.AsSpan();

        // Skip whitespace from the start of the selection.
        for (int i = 0; i < selectedTextSpan.Length; i++)
        {
            var c = selectedTextSpan[i];
            if (!char.IsWhiteSpace(c)) break;
            index++;
            length--;
        }

        // Skip whitespace from the end of the selection.
        for (int i = selectedTextSpan.Length - 1; i >= 0; i--)
        {
            var c = selectedTextSpan[i];
            if (!char.IsWhiteSpace(c)) break;
            length--;
        }

        // Select the final text.
        textBox.SelectionStart = index;
        // For an all-whitespace selection length goes negative, e.g. three spaces at 5 give start
        // 8 and length -3, which is clamped to 0.
        textBox.SelectionLength = Math.Max(length, 0);
    }
}
