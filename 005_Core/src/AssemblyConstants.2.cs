using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

#region Auto-generated Assembly Attributes (do not edit directly)

[assembly: AssemblyTitle(AssemblyConstants.AssemblyTitle)]
[assembly: AssemblyDescription(AssemblyConstants.AssemblyDescription)]
[assembly: AssemblyFileVersion(AssemblyConstants.Version)]
[assembly: AssemblyVersion(AssemblyConstants.Version)]
[assembly: AssemblyCompany(AssemblyConstants.Company)]
[assembly: AssemblyProduct(AssemblyConstants.ProductName)]
[assembly: AssemblyInformationalVersion(AssemblyConstants.Version)]
[assembly: AssemblyCopyright(AssemblyConstants.Copyright)]
[assembly: AssemblyTrademark(AssemblyConstants.Trademark)]
[assembly: NeutralResourcesLanguage(AssemblyConstants.NeutralResourcesLanguage)]
[assembly: InternalsVisibleTo("TorraRa.Engine")]
[assembly: InternalsVisibleTo("TorraRa.Render.Pdf")]
[assembly: InternalsVisibleTo("TorraRa.Core.Test")]

internal static class AssemblyConstants
{
    public const string Version = "1.1.1";
    public const string Year = "2026";
    public const string Author = "Alex Sample";
    public const string Copyright = "Copyright (c) 2005-2026, Alex Sample, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";
    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    public const string ProductName = "TorraRa Reports";
    public const string AssemblyTitle = "TorraRa.Core";
    public const string AssemblyDescription = "TorraRa Core Library";
}

#endregion
