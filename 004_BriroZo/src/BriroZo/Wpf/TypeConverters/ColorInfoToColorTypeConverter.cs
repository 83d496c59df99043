/*
 * Lets the component model convert between ColorInfo and the WPF Color struct. Register attaches
 * this converter to ColorInfo at runtime through TypeDescriptor, so
 * TypeDescriptor.GetConverter(typeof(ColorInfo)) returns it afterwards. Each override handles the
 * Color case itself and passes any other type to the base ColorInfo.Converter. Both static Convert
 * methods copy the four channels one to one, including alpha.
 */
using System;

using System.Windows.Media;
using System.ComponentModel;
using System.Globalization;

using BriroZo.Core.Media;

namespace BriroZo.Wpf.TypeConverters
{
	public class ColorInfoToColorTypeConverter : ColorInfo.Converter
	{
		public static void Register()
		{
			var converterAttribute = new TypeConverterAttribute(typeof(ColorInfoToColorTypeConverter));
			// TypeDescriptor.AddAttributes changes only what the component model reports, not the
			// attributes seen through reflection, so Register must run before any converter lookup
			// for ColorInfo.
			TypeDescriptor.AddAttributes(typeof(ColorInfo), converterAttribute);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
			sourceType == typeof(Color) || base.CanConvertFrom(context, sourceType);

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
			value is Color color ? Convert(color) : base.ConvertFrom(context, culture, value);

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
			destinationType == typeof(Color) || base.CanConvertTo(context, destinationType);

		/// <summary>
		/// Both the value type and the destination are checked, so a ColorInfo asked for any other
		/// destination still reaches the base converter.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
			value is ColorInfo colorInfo && destinationType == typeof(Color) ? Convert(colorInfo) : base.ConvertTo(context, culture, value, destinationType);

		public static ColorInfo Convert(Color color) => new ColorInfo(color.R, color.G, color.B, color.A);

		public static Color Convert(ColorInfo colorInfo) => new Color { R = colorInfo.R, G = colorInfo.G, B = colorInfo.B, A = colorInfo.A };
	}
}
