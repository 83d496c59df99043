/*
 * Holds constant strings for assembly metadata. Only ProductName is applied in this file, through
 * AssemblyProduct, and it is built at compile time by interpolating ProductFamily.
 */
using System.Reflection;

#region Assembly Attribute Settings

[assembly: AssemblyProduct(TorraRa.AssemblyConstants.ProductName)]

namespace TorraRa;

/// <summary>
/// These are const, so their values are copied into every assembly that uses them, and changing one
/// means rebuilding those callers.
/// </summary>
internal static class AssemblyConstants {
    public const string Version = "1.0.17";
    public const string Year = "2026";
    public const string Author = "Alex Sample";
    public const string Copyright = "Copyright (c) 2005-2026, TorraRa, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";
    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    /// <summary>
    /// Gives "TorraRa Reports".
    /// </summary>
    public const string ProductName = $"{ProductFamily} Reports";
    public const string AssemblyTitle = "TorraRa.CLI";
    public const string AssemblyDescription = "TorraRa CLI Utility";
}
#endregion
