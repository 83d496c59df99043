internal static class AssemblyConstants
{
    public const string Version = "1.1.1";
    public const string Year = "2026";
    public const string Author = "Jordan Avery";
    public const string Copyright = "Copyright (c) 2005-2026, Jordan Avery, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";
    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    public const string ProductName = "TorraRa Reports";
    public const string AssemblyTitle = "TorraRa.Plugins.Fire";
    public const string AssemblyDescription = "TorraRa Plugins Fire Library";
}

/// <summary>
/// Holds the XML namespace string that XAML markup can use to map to this library's types.
/// </summary>
internal static class XamlConstants
{
    internal const string Xmlns = "http://schemas.TorraRa.Plugins.SyriRia.example/winfx/xaml";
}
