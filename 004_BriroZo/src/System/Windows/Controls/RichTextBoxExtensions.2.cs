/*
 * Serializes the whole RichTextBox document to RTF by saving a full text range to memory and
 * decoding it as ASCII.
 */
using System.Text;
using System.Windows.Documents;

namespace System.Windows.Controls
{
	public static class RichTextBoxExtensions
	{
		public static string GetRichText(this RichTextBox richTextBox)
		{
			var content = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
			using var stream = new MemoryStream();
			content.Save(stream, DataFormats.Rtf);
			return Encoding.ASCII.GetString(stream.ToArray());
		}
	}
}
