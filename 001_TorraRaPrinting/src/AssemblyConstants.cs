internal static class AssemblyConstants
{
    /// <summary>
    /// A three-part version string; as a const, its value is compiled into each place that uses it.
    /// </summary>
    public const string Version = "1.2.1";
    public const string Year = "2026";
    public const string Author = "Jordan P. Ellery";
    public const string Copyright = "Copyright (c) 2005-2026, Jordan P. Ellery, All Rights Reserved.";
    public const string Trademark = "";
    /// <summary>
    /// Culture name in language-region form.
    /// </summary>
    public const string NeutralResourcesLanguage = "en-US";

    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    public const string ProductName = "TorraRa Reports";
    public const string AssemblyTitle = "TorraRa.Printing";
    public const string AssemblyDescription = "TorraRa Printing Library";
}
