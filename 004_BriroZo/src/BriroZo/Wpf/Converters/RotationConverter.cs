/*
 * Maps a Rotation value to degrees, so Rotate180 becomes 180.0. Any other value or input gives 0.
 */
namespace BriroZo.Wpf.Converters;

public class RotationConverter : ConverterBase
{
    protected override object Convert(object value) => value is Rotation rotation
            ? rotation switch
            {
                Rotation.Rotate90  => 90.0,
                Rotation.Rotate180 => 180.0,
                Rotation.Rotate270 => 270.0,
                _ => 0d
            }
            : 0d;
}
