using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace BriroZo.Wpf.Spelling;

public static partial class SpellCheck
{
    /// <summary>
    /// The handler each monitored text box listens with, so it can be removed again.
    /// </summary>
    private static readonly ConditionalWeakTable<TextBox, EventHandler> userDictionaryHandlers = new();

    /// <summary>
    /// With monitor set, the text box checks against the user dictionary and reloads its checker
    /// whenever the dictionary changes, until it unloads. Calling it again while monitoring changes
    /// nothing. With monitor cleared the text box stops listening.
    /// </summary>
    public static void MonitorUserDictionaryChanges(this TextBox textBox, bool monitor)
    {
        if (monitor)
        {
            if (userDictionaryHandlers.TryGetValue(textBox, out _))
                return;

            if (UserDictionaryFile is { Exists: true } file)
            {
                var dictionaryUri = new Uri(file.FullName);
                if (!textBox.SpellCheck.CustomDictionaries.Contains(dictionaryUri))
                    textBox.SpellCheck.CustomDictionaries.Add(dictionaryUri);
            }

            EventHandler handler = (sender, e) => textBox.OnUserDictionaryUpdated(sender, e);
            userDictionaryHandlers.Add(textBox, handler);
            UserDictionaryUpdated += handler;
            textBox.Unloaded += TextBoxBase_Unloaded;
        }
        else
        {
            if (userDictionaryHandlers.TryGetValue(textBox, out var handler))
            {
                UserDictionaryUpdated -= handler;
                userDictionaryHandlers.Remove(textBox);
            }
            textBox.Unloaded -= TextBoxBase_Unloaded;
        }
    }
}
