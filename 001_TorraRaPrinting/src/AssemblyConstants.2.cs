/// <summary>
/// Const values are copied into each use at compile time, so any change takes effect only after
/// rebuilding.
/// </summary>
internal static class AssemblyConstants
{
	public const string Version						= "1.1.1"; 
	public const string Year						= "2026";
	public const string Author						= "Jane Q. Sample";
	public const string Copyright					= "Copyright (c) 2005-2026, Jane Q. Sample, All Rights Reserved.";
	public const string Trademark					= "";
	public const string NeutralResourcesLanguage	= "en-US";
	public const string Company						= "TorraRa";
	public const string ProductFamily				= "TorraRa";
	public const string ProductName					= "TorraRa Reports";
	
	/// <summary>
	/// nameof yields the namespace's simple name at compile time, so renaming the TorraRa namespace
	/// changes this title; interpolation stays constant because only constants are used.
	/// </summary>
	public const string AssemblyTitle				= $"{nameof(TorraRa)}.Printing";
	public const string AssemblyDescription			= "TorraRa Printing Library";
}
