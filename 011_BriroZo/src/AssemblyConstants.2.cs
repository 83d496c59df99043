/// <summary>
/// Internal constants are inlined where used within this assembly, so a change needs a rebuild to
/// take effect.
/// </summary>
internal static class AssemblyConstants
{
    public const string Version = "1.1.1";
    public const string Year = "2026";
    public const string Author = "Jordan P. Example";
    public const string Copyright = "Copyright (c) 2005-2026, Jordan P. Example, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";

    public const string Company = "BriroZo";

    // These three compose a product's NuGet package Identity
    // See https://docs.microsoft.com/en-us/nuget/create-packages/package-authoring-best-practices
    public const string ProductFamily = "BriroZo";              // a broad group or package (outer) with multiple subpackages inside.
    public const string ProductName = "BriroZo Library";
    public const string AssemblyTitle = "BriroZo.Core";  // can be the <ProductFamily>.<ProductName> dot-notatted string.

    public const string AssemblyDescription = "BriroZo Core Library";
}
