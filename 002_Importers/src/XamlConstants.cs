/// <summary>
/// Holds one XAML XML namespace URI string as an internal constant.
/// </summary>
internal static class XamlConstants
{
    internal const string Xmlns = "http://schemas.TorraRa.Importers.example/winfx/xaml";
}
