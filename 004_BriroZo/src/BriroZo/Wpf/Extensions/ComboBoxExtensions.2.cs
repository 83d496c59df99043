/*
 * Reaches the editable text box inside the ComboBox template; when the template has no such part,
 * GetTextBox yields null and SelectAll does nothing.
 */
namespace BriroZo.Wpf.Extensions;

public static class ComboBoxExtensions
{
	public static TextBox? GetTextBox(this ComboBox comboBox)
		=> comboBox.Template.FindName("PART_EditableTextBox", comboBox) as TextBox;

	public static void SelectAll(this ComboBox comboBox)
	{
		TextBox? textBox = GetTextBox(comboBox);
		textBox?.SelectAll();
	}
}
