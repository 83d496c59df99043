using System.Reflection;

[assembly: AssemblyCompany(AssemblyConstants.Company)]
[assembly: AssemblyConfiguration(AssemblyConstants.Configuration)]
[assembly: AssemblyCopyright(AssemblyConstants.Copyright)]
[assembly: AssemblyDescription(AssemblyConstants.AssemblyDescription)]
[assembly: AssemblyFileVersion(AssemblyConstants.Version)]
[assembly: AssemblyProduct(AssemblyConstants.ProductName)]
[assembly: AssemblyTitle(AssemblyConstants.AssemblyTitle)]
[assembly: AssemblyTrademark(AssemblyConstants.Trademark)]
[assembly: AssemblyVersion(AssemblyConstants.Version)]

// ReSharper disable once CheckNamespace
internal static partial class AssemblyConstants
{
	/// <summary>
	/// Used for both assembly and file version, so the two always match.
	/// </summary>
	public const string Version = "1.1.1";
	public const string Year = "2026";
	public const string Author = "Alex Sample";
	public const string Copyright = "Copyright (c) 2005-" + Year + ", " + Author + ", All Rights Reserved.";
	public const string Trademark = "";
	public const string NeutralResourcesLanguage = "en-US";
	public const string Company = "TorraRa";
	public const string ProductFamily = "TorraRa";
	/// <summary>
	/// Yields "TorraRa Reports".
	/// </summary>
	public const string ProductName = ProductFamily + " Reports";
	public const string AssemblyTitle = "TorraRa.Plugins.Core";
	public const string AssemblyDescription = "TorraRa Plugins Core Library";
}

internal static class XamlConstants
{
    internal const string Xmlns = "http://schemas.TorraRa.Plugins.example/winfx/xaml";
}
