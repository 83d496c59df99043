/*
 * Compile-time assembly metadata constants, some of them composed from other constants here.
 */
using System.Reflection;

internal static class AssemblyConstants
{
  public const
  string
    Version = "1.2.1",
    Year = "2026";
  public const
  string // Always const
    Author = "Alex Sample",
    Copyright = "Copyright (c) 2005-" + $"{Year}, {Author}, All Rights Reserved.",
    Trademark = "",
    NeutralResourcesLanguage = "en-US",
    Company = "TorraRa",
    ProductFamily = "TorraRa",
    ProductName = ProductFamily + " Reports",
    AssemblyTitle = "TorraRa.Importers.SyriRia",
    AssemblyDescription = "TorraRa: IVF4 Library Importer";
}
