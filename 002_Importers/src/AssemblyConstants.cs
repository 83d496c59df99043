#region Assembly Related Constants

#pragma warning disable format   // coding convention place first cast on next line
static class AssemblyConstants
{
    public const string Version = "1.2.1";

    public const string Year = "2026";

    public const string Author = "Alex Rivers";

    public const string Copyright = "Copyright (c) 2005-2026, Alex Rivers, All Rights Reserved.";

    public const string Trademark = "";

    public const string NeutralResourcesLanguage = "en-US";

    public const string Company = "TorraRa";

    public const string ProductFamily = "TorraRa";

    /// <summary>
    /// Interpolated constant built from ProductFamily at compile time, so changing the family also
    /// changes this name.
    /// </summary>
    public const string ProductName = $"{ProductFamily} Reports";

    public const string AssemblyTitle = "TorraRa.Importers.Core";

    public const string AssemblyDescription = "TorraRa Importers Core Library";
}
#pragma warning restore format

#endregion
