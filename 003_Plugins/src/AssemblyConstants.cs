/// <summary>
/// Defines various constants meant to centralize repeated values throughout the codebase.
/// </summary>
internal static class AssemblyConstants
{
    /// <summary>
    /// Defines the assembly version.
    /// </summary>
    public const string Version = "1.2.1";

    /// <summary>
    /// Defines copyright year(s).
    /// </summary>
    public const string Year = "2026";

    /// <summary>
    /// Defines the author.
    /// </summary>
    public const string Author = "Jordan Ellis";

    /// <summary>
    /// Defines the copyright.
    /// </summary>
    public const string Copyright = $"Copyright (c) 2005-{Year}, {Author}, All Rights Reserved.";

    /// <summary>
    /// Defines the trademark.
    /// </summary>
    public const string Trademark = "";

    /// <summary>
    /// Defines the neutral language.
    /// </summary>
    public const string NeutralResourcesLanguage = "en-US";

    /// <summary>
    /// Defines the company.
    /// </summary>
    public const string Company = "TorraRa";

    /// <summary>
    /// Defines the product family.
    /// </summary>
    public const string ProductFamily = "TorraRa";

    /// <summary>
    /// Defines the product name.
    /// </summary>
    public const string ProductName = "TorraRa Reports";

    /// <summary>
    /// Defines the assembly title.
    /// </summary>
    public const string AssemblyTitle = "TorraRa.Plugins.Core";

    /// <summary>
    /// Defines the assembly description.
    /// </summary>
    public const string AssemblyDescription = "TorraRa Plugins Core Library";
}
