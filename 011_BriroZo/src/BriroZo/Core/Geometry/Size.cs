using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace BriroZo.Core.Geometry
{
	// Some aspects of this type are based on System.Drawing.Size https://github.com/mono/mono/blob/master/mcs/class/System.Drawing/System.Drawing/Size.cs

	/// <summary>
	/// Stores an ordered pair of doubles, which specify a <see cref="Width"/> and <see cref="Height"/>.
	/// </summary>
	[JsonConverter(typeof(Converter))]
	public record struct Size(double Width, double Height)
	{
		/// <summary>
		/// Gets the width/height aspect ratio of the current <see cref="Size"/>.
		/// </summary>
		[JsonIgnore]
		public double AspectRatio
		{
			// A zero Height gives 0 rather than infinity or NaN, so a degenerate size reports a
			// ratio of 0.
			get => Height != 0
				? Width / Height
				: 0;
		}

		/// <summary>
		/// Gets the area of the current <see cref="Size"/>.
		/// </summary>
		[JsonIgnore]
		public double Area => Width * Height;

		/// <summary>
		/// Returns a human-readable string that represents the current <see cref="Size"/>.
		/// </summary>
		[SuppressMessage("Minor Code Smell", "S6567:Valid format strings should be passed to \"string.Format\"", Justification = "Needs to stay like this")]
		public override readonly string ToString() => string.Format(
			CultureInfo.InvariantCulture, "{0:G}x{1:G}", Width, Height);

		public static implicit operator Size(System.Drawing.Size size) => new(size.Width, size.Height);
		/// <summary>
		/// The int cast truncates toward zero, so a width of 2.9 becomes 2 and fractions are lost
		/// on a round trip.
		/// </summary>
		public static implicit operator System.Drawing.Size(Size size) => new((int)size.Width, (int)size.Height);

		public static implicit operator Size(System.Drawing.SizeF sizeF) => new(sizeF.Width, sizeF.Height);
		public static implicit operator System.Drawing.SizeF(Size size) => new((float)size.Width, (float)size.Height);

		private bool PrintMembers(StringBuilder builder)
		{
			builder.Append($"{nameof(Width)} = ");
			builder.Append(Width.ToString());
			builder.Append($", {nameof(Height)} = ");
			builder.Append(Height.ToString());
			builder.Append($", {nameof(AspectRatio)} = ");
			builder.Append(AspectRatio.ToString());
			builder.Append($", {nameof(Area)} = ");
			builder.Append(Area.ToString());
			return true;
		}

		public class Converter : JsonConverter<Size>
		{
			public override void WriteJson(JsonWriter writer, Size size, JsonSerializer serializer)
			{
				// Writes the ToString form: width 1.5 and height 2 become "1.5x2". Invariant
				// culture keeps the decimal point a dot so ReadJson can parse it back.
				writer.WriteValue(size.ToString());
			}

			public override Size ReadJson(JsonReader reader, Type objectType, Size existingValue, bool hasExistingValue, JsonSerializer serializer)
			{
				// JSON null and an empty string both read as the default size, 0x0.
				if (reader.TokenType == JsonToken.Null)
				{
					return default;
				}

				var str = reader.Value?.ToString();
				if (string.IsNullOrEmpty(str))
				{
					return default;
				}

				try
				{
					// Expects "{width}x{height}". A missing part throws and is reported as the
					// exception below. Text after a second 'x' is ignored.
					var parts = str.Split('x');
					return new(
						Width: double.Parse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture),
						Height: double.Parse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture));
				}
				catch
				{
					throw new JsonSerializationException($"Invalid size format: '{str}'. Expected format: '{{width}}x{{height}}'");
				}
			}
		}
	}
}
