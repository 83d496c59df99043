internal static class AssemblyConstants
{
    public const string Version = "1.1.1";
    public const string Year = "2026";
    public const string Author = "Jordan Sample";
    public const string Copyright = "Copyright (c) 2005-2026, Jordan Sample, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";
    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    public const string ProductName = "TorraRa Reports";
    public const string AssemblyTitle = "TorraRa.Licensing.Client";
    public const string AssemblyDescription = "TorraRa Licensing Client Library";
}
