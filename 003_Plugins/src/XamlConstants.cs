/// <summary>
/// Defines constants regarding XAML configuration.
/// </summary>
internal static class XamlConstants
{
    /// <summary>
    /// Defines the XAML namespace for this assembly.
    /// </summary>
    internal const string Xmlns = "http://schemas.textkit.example/winfx/xaml";
}
