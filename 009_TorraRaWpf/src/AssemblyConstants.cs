/// <summary>
/// Compile-time constants, so they can be used as assembly attribute arguments, which accept only
/// constants.
/// </summary>
internal static class AssemblyConstants
{
	public const string Version = "1.1.1";
	public const string Year = "2026";
	public const string Author = "Jane Example";
	public const string Copyright = "Copyright (c) 2005-2026, Jane Example, All Rights Reserved.";
	public const string Trademark = "";
	public const string NeutralResourcesLanguage = "en-US";
	public const string Company = "TorraRa";
	public const string ProductFamily = "TorraRa";
	public const string ProductName = "TorraRa Reports";
	public const string AssemblyTitle = "TorraRa.WPF";
	public const string AssemblyDescription = "TorraRa WPF Library";
}
