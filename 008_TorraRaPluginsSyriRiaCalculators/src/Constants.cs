/// <summary>
/// Compile-time assembly metadata strings; NeutralResourcesLanguage supplies the assembly's neutral
/// resource culture attribute.
/// </summary>
static internal class AssemblyConstants
{
    public const string Version = "1.2.1";
    public const string Year = "2026";
    public const string Author = "Alex Sample";
    /// <summary>
    /// An interpolated const string, legal only because Year and Author are themselves constants;
    /// editing either changes this value at compile time.
    /// </summary>
    public const string Copyright = $"Copyright (c) 2005-{Year}, {Author}, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";
    /* Assembly Information*/
    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    public const string ProductName = ProductFamily + " Reports";
    public const string AssemblyTitle = "TorraRa.Plugins.Fire";
    public const string AssemblyDescription = "TorraRa Plugins Fire Library";
}

/// <summary>
/// Xmlns repeats the URI literal that the assembly-level XmlnsDefinition attribute maps to this
/// namespace, so the two must stay identical.
/// </summary>
static internal class XamlConstants
{
    /// <remarks>
    /// Single uri to reference this vendor (for all assemblies), confirmed with MS below:
    /// https://learn.microsoft.com/en-us/dotnet/desktop/wpf/advanced/sharing-xaml-resources-across-assemblies-in-an-application?view=netframeworkdesktop-4.8&redirectedfrom=MSDN#additional-considerations
    /// </remarks>
    internal const string Xmlns = "http://schemas.TorraRa.Plugins.SyriRia.com/winfx/xaml";
}
