/// <summary>
/// These consts are copied into each using site at compile time, so editing one needs every caller
/// rebuilt.
/// </summary>
internal static class AssemblyConstants
{
    public const string Version = "1.2.1";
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
