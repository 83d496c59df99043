/*
 * Reaches the inner text box of a ComboBox through its template part and selects its text.
 */
using System.Windows.Controls;

namespace BriroZo.Wpf.Extensions;

public static class ComboBoxExtensions
{
    public static TextBox? GetTextBox(this ComboBox comboBox)
    {
        // Returns null when the template has no TextBox with this name, and SelectAll then does
        // nothing.
        return comboBox.Template.FindName("PART_EditableTextBox", comboBox) as TextBox;
    }
    
    public static void SelectAll(this ComboBox comboBox)
    {
        comboBox.GetTextBox()?.SelectAll();
    }
}
