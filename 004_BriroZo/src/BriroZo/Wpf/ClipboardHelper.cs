/*
 * Puts a value on the clipboard as JSON text, using the type's full name as the data format. It
 * reads the value back by the same key, so data is found only when it was written for the same T.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Newtonsoft.Json;

namespace BriroZo.Wpf;

public static class ClipboardHelper
{
    public static void SetData<T>(T clipboardData)
    {
        var json = JsonConvert.SerializeObject(clipboardData);
        Clipboard.SetData(typeof(T).FullName, json);
    }

    public static bool ContainsData<T>()
    {
        return Clipboard.ContainsData(typeof(T).FullName);
    }

    public static bool TryGetData<T>([NotNullWhen(true)] out T? value)
    {
        // Fails when the format is absent, is not a string, or deserializes to null.
        if(Clipboard.GetData(typeof(T).FullName) is string json &&
           JsonConvert.DeserializeObject<T>(json) is { } dataObject)
        {
            value = dataObject;
            return true;
        }

        value = default;
        return false;
    }
}
