/*
 * Adds accent colours to the core branding info. They are stored as strings and parsed with
 * ColorConverter each time a colour property is read, and a null string yields a null colour.
 */
using System.Windows.Media;

namespace BriroZo.Wpf.Branding;

public class BrandingInfo : Core.Branding.BrandingInfo
{
    public string? AccentColorString { get; set; } = null!;
    public string? AccentColorLightString { get; set; } = null!;
    public string? AccentColorDarkString { get; set; } = null!;
    public Color? AccentColor => AccentColorString?.Map(s => (Color?) ColorConverter.ConvertFromString(s));
    public Color? AccentColorLight => AccentColorLightString?.Map(s => (Color?)ColorConverter.ConvertFromString(s));
    public Color? AccentColorDark => AccentColorDarkString?.Map(s => (Color?)ColorConverter.ConvertFromString(s));
}
