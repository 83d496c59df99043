internal static class AssemblyConstants
{
    public const string Version = "1.2.1";
    public const string Year = "2026";
    public const string Author = "Jane Sample";
    public const string Copyright = $"Copyright (c) 2005-{Year}, {Author}, All Rights Reserved.";
    public const string Trademark = "";
    public const string NeutralResourcesLanguage = "en-US";
    public const string Company = "BriroZo";
    public const string ProductFamily = "BriroZo";
    public const string ProductName = "BriroZo Library";
    public const string AssemblyTitle = "BriroZo.Model";
    public const string AssemblyDescription = "BriroZo Model Library";
}
