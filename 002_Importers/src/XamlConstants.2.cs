/// <summary>
/// Holds a constant XML namespace URI string for use in XAML.
/// </summary>
internal static class XamlConstants {
    internal const string Xmlns = "http://schemas.TorraRa.Importers.example/winfx/xaml";
}
