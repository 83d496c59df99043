/*
 * Tests and edits a TextBox selection: simple selection checks, toggling a prefix on every
 * selected line, and trimming whitespace off both ends of a selection.
 */
using System.MathEx;

namespace BriroZo.Wpf.Extensions;

public static class TextBoxBaseExtensions
{
	public static void ClearSelection(this TextBox textBox) => textBox.SelectionLength = 0;

	public static void AppendLine(this TextBox textBox, string line) => textBox.AppendText(line + Environment.NewLine);

	public static bool HasSelection(this TextBox textBox) => textBox.SelectionLength > 0;

	public static bool HasPartialSelection(this TextBox textBox)
		=> textBox.SelectionLength > 0 && textBox.SelectionLength < textBox.Text.Length;

	public static bool IsAllSelected(this TextBox textBox) => textBox.SelectionLength == textBox.Text.Length;

	public static void ToggleSelectedLinePrefix(this TextBox textBox, string linePrefix)
	{
		// Lines are split on '\n' only, so with "\r\n" text the '\r' stays at each line end and
		// prefixes still go at line starts.
		var lines = textBox.Text.Split("\n").ToList();
		int selectionEnd = textBox.SelectionStart + textBox.SelectionLength;
		int startLineIndex = textBox.GetLineIndexFromCharacterIndex(textBox.SelectionStart);
		int endLineIndex = textBox.GetLineIndexFromCharacterIndex(selectionEnd);
		if (startLineIndex != endLineIndex && textBox.GetCharacterIndexFromLineIndex(endLineIndex) == selectionEnd)
			--endLineIndex;

		// If any selected line lacks the prefix, every selected line gets it; the prefix is
		// removed from all of them only when each one already has it.
		bool thatLineLacksPrefix = lines.Select((line, lineIndex) => (line, lineIndex))
			.Where(li => li.lineIndex.IsInRange(startLineIndex, endLineIndex))
			.Any(li => !li.line.StartsWith(linePrefix));

		for (int i = startLineIndex; i <= endLineIndex; ++i)
		{
			string line = lines[i];
			if (thatLineLacksPrefix)
			{
				if (!line.StartsWith(linePrefix))
					lines[i] = linePrefix + line;
			}
			else if (line.StartsWith(linePrefix))
			{
				lines[i] = line.TrimPrefix(linePrefix);
			}
		}

		textBox.Text = lines.Join("\n");
		// The new selection spans whole lines, from the first line's start to the last line's end,
		// leaving out its line break, or to the end of the text on the final line.
		int selectionStart = textBox.GetCharacterIndexFromLineIndex(startLineIndex);
		selectionEnd = endLineIndex == textBox.LineCount - 1
			? textBox.Text.Length
			: textBox.GetCharacterIndexFromLineIndex(endLineIndex + 1) - 1;
		int selectionLength = selectionEnd - selectionStart;
		textBox.Select(selectionStart, selectionLength);
	}

	public static void TrimSelection(this TextBox textBox)
	{
		int newStart = textBox.SelectionStart;
		int newLength = textBox.SelectionLength;

		var toScan = textBox.SelectedText.AsSpan();

		// Example: "  ab " at start 4, length 5 becomes start 6, length 2.
		for (int i = 0; i < toScan.Length; ++i)
		{
			if (!char.IsWhiteSpace(toScan[i])) break;
			++newStart;
			--newLength;
		}

		for (int i = toScan.Length - 1; i >= 0; --i)
		{
			// For an all-whitespace selection the forward scan already emptied the selection, so
			// the zero check keeps the length from going negative.
			if (newLength == 0 || !char.IsWhiteSpace(toScan[i])) break;
			--newLength;
		}

		textBox.SelectionStart = newStart;
		textBox.SelectionLength = newLength;
	}
}
