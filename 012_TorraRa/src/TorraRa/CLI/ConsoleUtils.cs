namespace TorraRa.CLI;

/// <summary>
/// Numbered console menus for the tool. A blank entry leaves a menu.
/// </summary>
public static class ConsoleUtils
{
    /// <summary>
    /// Shows the actions as a numbered menu and runs the chosen one. Returns false when the user
    /// leaves the menu with a blank entry.
    /// </summary>
    public static bool ChooseAction(params (string Name, Action Action)[] actions)
    {
        var index = ChooseItemIndex("Choose action:", actions.Select(action => action.Name).ToArray());
        if (index == null) return false;

        actions[index.Value].Action();
        return true;
    }

    /// <summary>
    /// Shows the items as a numbered menu. Returns false when there are none or the user leaves
    /// with a blank entry.
    /// </summary>
    public static bool TryChooseItem<T>(string description, IEnumerable<T> items, Func<T, string> getName, out T result)
    {
        var list = items.ToList();
        result = default!;

        if (list.Count == 0)
        {
            Wait($"{description} there is nothing to choose from.");
            return false;
        }

        var index = ChooseItemIndex(description, list.Select(getName).ToArray());
        if (index == null) return false;

        result = list[index.Value];
        return true;
    }

    /// <summary>
    /// Lists the names numbered from 1 and reads a number until it is valid. Returns the
    /// zero-based index, or null for a blank entry.
    /// </summary>
    public static int? ChooseItemIndex(string description, params string[] names)
    {
        Console.WriteLine(description);
        for (var i = 0; i < names.Length; i++)
            Console.WriteLine($"  {i + 1}. {names[i]}");

        while (true)
        {
            Console.Write("Enter number (blank to go back): ");
            var line = Console.ReadLine()?.Trim();

            if (string.IsNullOrEmpty(line)) return null;

            if (int.TryParse(line, out var number) && number >= 1 && number <= names.Length)
                return number - 1;

            Console.WriteLine("Not a choice.");
        }
    }

    /// <summary>
    /// Writes the message, if any, and waits for a key.
    /// </summary>
    public static void Wait(string? message)
    {
        if (message != null) Console.WriteLine(message);

        Console.WriteLine("Press any key to continue...");
        // Without a console (input redirected) there is no key to wait for.
        if (!Console.IsInputRedirected) Console.ReadKey(true);
    }
}
