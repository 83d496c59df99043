/// <summary>
/// <see cref="AssemblyConstants"/> holds the values used by the assembly attributes.
/// </summary>
internal static class AssemblyConstants
{
    /// <summary>
    /// Declared const rather than static readonly because attribute arguments must be compile-time
    /// constants. The values are copied into each use when compiled, so a changed value takes
    /// effect only after the code that uses it is rebuilt.
    /// </summary>
    public const string Version = "1.1.1";
    public const string Year = "2026";
    public const string Author = "Sample Author";
    public const string Copyright = "Copyright (c) 2005-2026, Sample Author, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";
    public const string Company = "BriroZo";
    public const string ProductFamily = "BriroZo";
    public const string ProductName = "BriroZo Library";
    public const string AssemblyTitle = "BriroZo.WPF";
    public const string AssemblyDescription = "BriroZo WPF Library";
}
