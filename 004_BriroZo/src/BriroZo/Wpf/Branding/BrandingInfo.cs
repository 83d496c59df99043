/*
 * Adds accent colors, stored as strings, to the core branding info.
 */
using System.Windows.Media;

namespace BriroZo.Wpf.Branding;

public class BrandingInfo : BriroZo.Core.Branding.BrandingInfo {
	public string? AccentColorString { get; set; }

	public string? AccentColorLightString { get; set; }

	public string? AccentColorDarkString { get; set; }

	/// <summary>
	/// Each read parses the string again with ColorConverter. A null string gives null, and an
	/// unparseable one throws.
	/// </summary>
	public Color? AccentColor => (Color?) AccentColorString?.Map(s => ColorConverter.ConvertFromString(s));

	public Color? AccentColorLight => (Color?) AccentColorLightString?.Map(s => ColorConverter.ConvertFromString(s));

	public Color? AccentColorDark => (Color?) AccentColorDarkString?.Map(s => ColorConverter.ConvertFromString(s));
}
