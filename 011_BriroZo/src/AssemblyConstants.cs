#pragma warning disable IDE0040, CA1050

internal static class AssemblyConstants
{
    public const string Version = "1.2.1";
    public const string Year = "2026";
    public const string Author = "Jordan Sample";
    /// <summary>
    /// This interpolated string can be a const only because every inserted part is itself a
    /// constant string, the literal start year included.
    /// </summary>
    public const string Copyright = $"Copyright (c) {"2005"}-{Year}, {Author}, All Rights Reserved.";
    public const string Trademark = "";

    public const string NeutralResourcesLanguage = "en-US";

    public const string Company = "BriroZo";
    public const string ProductFamily = Company;
    public const string ProductName = "BriroZo Library";
    public const string AssemblyTitle = "BriroZo.Core";
    public const string AssemblyDescription = $"{Company} Core Library";
}
