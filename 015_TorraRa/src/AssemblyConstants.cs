/*
 * Holds compile-time product constants. Because they are const, they can feed assembly attributes:
 * AssemblyProduct reads ProductName.
 */
using BriroZo.Core;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

[assembly: AssemblyProduct(AssemblyConstants.ProductName)]

internal static class AssemblyConstants
{
    public const string Version = "1.1.1";
    public const string Year = "2026";
    public const string Author = "Jordan P. Ellery";
    public const string Copyright = "Copyright (c) 2005-" + Year + ", Jordan P. Ellery, All Rights Reserved.";
    public const string Trademark = "";

    public const string NeutralResourcesLanguage = "en-US";
    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    public const string ProductName = "TorraRa Reports";
    public const string AssemblyTitle = "TorraRa.exe";
    public const string AssemblyDescription = "Next-generation report writing software for the Inspection industry";
}
