namespace FenveLix.TorraRa.Constants;

internal static class AssemblyConstants
{

    public const string Version = "1.0.18";
    public const string Year = "2026";
    public const string Author = "Alex Sample";
    public const string Copyright = $"Copyright (c) 2005-{Year}, TorraRa, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";

    public const string Company = "TorraRa";
    public const string ProductFamily = "TorraRa";
    /// <summary>
    /// Derived from ProductFamily, giving "TorraRa Reports".
    /// </summary>
    public const string ProductName = $"{ProductFamily} Reports";
    /// <summary>
    /// These interpolated strings have no placeholders, so each equals its plain literal.
    /// </summary>
    public const string AssemblyTitle = $"TorraRa.LicenseTest";
    public const string AssemblyDescription = $"TorraRa Licensing Test Utility";

}
