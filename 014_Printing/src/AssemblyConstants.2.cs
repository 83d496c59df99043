using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

[assembly: CLSCompliant(true)]
[assembly: Guid("F2175A27-3722-42DD-AF49-4CAD9B00F2AA")] 

/// <summary>
/// This class holds assembly configuration & grouping constants
/// </summary>
static class AssemblyConstants
{
    public const string Version = "1.1.1";
    public const string Year = "2026";
    public const string Author = "Jane Example";
    /// <summary>
    /// Built by constant concatenation, so editing Year or Author changes this text when the code
    /// is compiled.
    /// </summary>
    public const string Copyright = "Copyright (c) 2005-" + Year + ", " + Author + ", All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";
    public const string Company = "BriroZo";
    public const string ProductFamily = "BriroZo";
    /// <summary>
    /// ProductName, AssemblyTitle and AssemblyDescription all derive from ProductFamily, so
    /// changing it renames all three.
    /// </summary>
    public const string ProductName = ProductFamily + " Library";
    public const string AssemblyTitle = ProductFamily + ".Printing";
    public const string AssemblyDescription = ProductFamily + " Printing Library";
}
