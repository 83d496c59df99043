/*
 * Persists the importer's last used data folder as a JSON settings file, defaulting to a folder
 * under the common application data directory.
 */
using System;
using static System.Environment;
using BriroZo.Core.Settings;

namespace TorraRa.Importers.Fire;

public sealed class Settings : JsonPersistedFile<Settings>
{
    public static readonly string DefaultDataPath = System.IO.Path.Combine(
        GetFolderPath(SpecialFolder.CommonApplicationData),
        @"Brightwater Labs\InspectVue R4");

    public string DataPath { get; set; } = DefaultDataPath;

    public Settings() : base("R4Importer.settings", false) { }
}
