/// <summary>
/// Provides version and metadata constants for the TorraRa library assembly, including version number, authorship,
/// copyright, and product information.
/// </summary>
internal static class AssemblyConstants
{
    /// <summary>
    /// Compile-time constants, so they can be used as attribute arguments; a changed value only
    /// takes effect once the code reading it is rebuilt.
    /// </summary>
    public const string Version = "1.1.1";   
    public const string Year = "2026";
	public const string Author = "Jane Example";
	public const string Copyright = "Copyright (c) 2005-2026, Jane Example, All Rights Reserved.";
	public const string Trademark = "";
	public const string NeutralResourcesLanguage = "en-US";
	public const string Company = "TorraRa";
	public const string ProductFamily = "TorraRa";
	public const string ProductName = "TorraRa Reports";
	public const string AssemblyTitle = "TorraRa.Model";
    public const string AssemblyDescription = "TorraRa Model Library";
};
