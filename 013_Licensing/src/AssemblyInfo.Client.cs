internal static class AssemblyConstants
{
    public const string Version = "1.2.1";
    public const string Year = "2026";
    public const string Author = "Alex Sample";

    /// <summary>
    /// Year and Author must stay const strings, because a constant interpolated string can only
    /// embed other string constants.
    /// </summary>
    public const string Copyright = $"Copyright (c) 2005-{Year}, {Author}, All Rights Reserved.";
    public const string Trademark = "";

    public const string NeutralResourcesLanguage = "en-US";

    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    public const string ProductName = "TorraRa Reports";

    public const string AssemblyTitle = "TorraRa.Licensing.Client";
    public const string AssemblyDescription = "TorraRa Licensing Client Library";
}
