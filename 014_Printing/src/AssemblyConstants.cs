#nullable disable

using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyVersion(AssemblyConstants.Version + ".0")]
[assembly: AssemblyFileVersion(AssemblyConstants.Version + ".0")]
[assembly: AssemblyCompany(AssemblyConstants.Company)]
[assembly: AssemblyCopyright(AssemblyConstants.Copyright)]
[assembly: AssemblyProduct(AssemblyConstants.ProductName)]
[assembly: AssemblyTrademark(AssemblyConstants.Trademark)]
[assembly: NeutralResourcesLanguageAttribute(AssemblyConstants.NeutralResourcesLanguage)]
[assembly: ComVisible(false)]

[assembly: AssemblyTitle(AssemblyConstants.AssemblyTitle)]
[assembly: AssemblyDescription(AssemblyConstants.AssemblyDescription)]
[assembly: SuppressMessage("Compiler", "CS1591")]
[assembly: SuppressMessage("Suppression", "CA1812")]

#if !DEBUG
[assembly: AssemblyConfiguration("Production")]
#else
[assembly: AssemblyConfiguration("Development")]
#endif

internal static class AssemblyConstants
{
    public const string Version = "1.2.1";
    public const string Year = "2026";
    public const string Author = "Jane Example";
    public const string Copyright = "Copyright (c) 2005-" + Year + ", " + Author + ", All Rights Reserved.";

    public const string Trademark = "";

    public const string NeutralResourcesLanguage = "en-US";

    public const string Company = "BriroZo";
    public const string ProductFamily = "BriroZo";

    public const string ProductName = ProductFamily + " Library";

    public const string AssemblyTitle = "BriroZo.Printing";
    public const string AssemblyDescription = ProductFamily + " Printing Library";
}
