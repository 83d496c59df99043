using System.Reflection;

[assembly: System.Resources.NeutralResourcesLanguage(AssemblyConstants.NeutralResourcesLanguage)]
[assembly: AssemblyCompany(AssemblyConstants.Company)]
[assembly: AssemblyProduct(AssemblyConstants.ProductName)]
[assembly: AssemblyCopyright(AssemblyConstants.Copyright)]
[assembly: AssemblyTrademark(AssemblyConstants.Trademark)]
[assembly: AssemblyTitle(AssemblyConstants.AssemblyTitle)]
[assembly: AssemblyDescription(AssemblyConstants.AssemblyDescription)]
[assembly: AssemblyVersion(AssemblyConstants.Version)]
[assembly: AssemblyFileVersion(AssemblyConstants.Version)]
[assembly: AssemblyInformationalVersion(AssemblyConstants.Version)]
[assembly: System.Runtime.Versioning.TargetFramework(".NETCoreApp,Version=v10.0", FrameworkDisplayName = "")]

internal static class AssemblyConstants {
    /// <summary>
    /// One value feeds the assembly, file and informational versions, so changing it here updates
    /// all three together.
    /// </summary>
    public const string Version    = "1.1.1";
    public const string Year       = "2026";
    public const string Author     = "Alex Sample";

    public const string Copyright  = "Copyright (c) 2005-" + Year + ", " + Author + ", All Rights Reserved.";

    public const string Trademark = "";

    public const string NeutralResourcesLanguage = "en-US";

    public const string Company    = "TorraRa";
    public const string ProductFamily = "TorraRa";
    public const string ProductName = "TorraRa Reports";

    public const string AssemblyTitle       = "TorraRa.Importers.Core";
    public const string AssemblyDescription = "TorraRa Importers Core Library";
}
