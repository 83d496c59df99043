/// <summary>
/// Holds the library's XAML XML namespace identifier as one constant.
/// </summary>
internal static class XamlConstants
{
	internal const string Xmlns = "http://schemas.TorraRa.example/winfx/xaml";
}
