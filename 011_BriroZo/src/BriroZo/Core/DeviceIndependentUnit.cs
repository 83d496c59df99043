using Newtonsoft.Json;

namespace BriroZo.Core;

/// <summary>
/// A length in device-independent units, 1/96 of an inch, as WPF measures sizes. Converts to
/// double implicitly, so it can be assigned to Width, Height and the like.
/// </summary>
public readonly record struct DeviceIndependentUnit(double Value)
{
	public const double UnitsPerInch = 96.0;

	public static DeviceIndependentUnit FromInches(double inches) => new(inches * UnitsPerInch);

	[JsonIgnore]
	public double Inches => Value / UnitsPerInch;

	public static implicit operator double(DeviceIndependentUnit unit) => unit.Value;
}
