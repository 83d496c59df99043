/*
 * Puts any object on the clipboard as JSON under its type's full name and reads it back by the
 * same name, so reading needs the same T. A missing entry, a non-string entry or a null result
 * gives false and default.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Newtonsoft.Json;

namespace BriroZo.Wpf
{
	public static class ClipboardHelper
	{
		public static void SetData<T>(T clipboardData)
		{
			string json = JsonConvert.SerializeObject(clipboardData);
			Clipboard.SetData(typeof(T).FullName, json);
		}

		public static bool ContainsData<T>() => Clipboard.ContainsData(typeof(T).FullName);

		public static bool TryGetData<T>([NotNullWhen(true)] out T? value)
		{
			string? json = Clipboard.GetData(typeof(T).FullName) as string;
			if (json != null && JsonConvert.DeserializeObject<T>(json) is T t)
			{
				value = t;
				return true;
			}
			else
			{
				value = default(T);
				return false;
			}
		}
	}
}
