/*
 * Serializes the whole document to RTF and returns it as a string. The bytes are decoded as ASCII,
 * so any byte above 127 becomes '?'.
 */
using System.IO;
using System.Text;
using System.Windows.Documents;

namespace System.Windows.Controls;

public static class RichTextBoxExtensions
{
    public static string GetRichText(this RichTextBox richTextBox)
    {
        var textRange = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
        using var memoryStream = new MemoryStream();
        textRange.Save(memoryStream, DataFormats.Rtf);
        return Encoding.ASCII.GetString(memoryStream.ToArray());
    }
}
