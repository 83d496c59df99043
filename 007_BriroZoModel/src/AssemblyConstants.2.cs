// ReSharper disable once CheckNamespace
internal static class AssemblyConstants
{
    /// <summary>
    /// See: 'Directory.Build.props' for Central Version Control
    /// </summary>
    public const string Version = "1.1.1";

    /// <summary>
    /// See: 'Directory.Build.props' for Central Version Control
    /// </summary>
    public const string Year = "2026";

    /// <summary>
    /// See: 'Directory.Build.props' for Central Version Control
    /// </summary>
    public const string Author = "Alex Sample";

    /// <summary>
    /// See: 'Directory.Build.props' for Central Version Control
    /// </summary>
    public const string Copyright = "Copyright (c) 2005-2026, Alex Sample, All Rights Reserved.";

    /// <summary>
    /// See: 'Directory.Build.props' for Central Version Control
    /// </summary>
    public const string Trademark = "";

    /// <summary>
    /// See: 'Directory.Build.props' for Central Version Control
    /// </summary>
    public const string NeutralResourcesLanguage = "en-US";

    /// <summary>
    /// Company, family and product share one name here.
    /// </summary>
    public const string Company = "BriroZo";

    public const string ProductFamily = "BriroZo";

    public const string ProductName = "BriroZo Library";

    /// <summary>
    /// Title matches the assembly name.
    /// </summary>
    public const string AssemblyTitle = "BriroZo.Model";

    public const string AssemblyDescription = "BriroZo Model Library";
}
