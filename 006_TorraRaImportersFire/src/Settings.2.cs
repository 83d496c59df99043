/*
 * Persisted settings holding the data folder path, which defaults to a fixed folder under the
 * common application data directory.
 */
using BriroZo.Core.Settings;

using System.IO;

namespace TorraRa.Importers.Fire;

public sealed class Settings : JsonPersistedFile<Settings>
{
	public static readonly string DefaultDataPath = Path.Combine(
		Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
		"Brightwater Systems\\InspectVue R4");

	public string DataPath { get; set; } = DefaultDataPath;

	public Settings() : base("R4Importer.settings", false)
	{
	}
}
