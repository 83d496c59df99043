/*
 * A pair of double width and height that its nested Converter writes to JSON as one "WxH" string.
 * It converts implicitly to and from the System.Drawing Size and SizeF. ToString and ReadJson both
 * use the invariant culture, with 'x' as the separator.
 */
using System.Drawing;
using System.Globalization;
using Newtonsoft.Json;

namespace BriroZo.Core.Geometry;

[JsonConverter(typeof(Size.Converter))]
public record struct Size(double Width, double Height)
{
    [JsonIgnore]
    public double AspectRatio => Height == 0 ? 0 : Width / Height;

    [JsonIgnore]
    public double Area => Width * Height;

    public override readonly string ToString() => string.Format(CultureInfo.InvariantCulture, "{0:G}x{1:G}", Width, Height);

    public static implicit operator Size(System.Drawing.Size size) => new Size(size.Width, size.Height);

    /// <summary>
    /// The cast to int truncates toward zero, so 2.9x3.7 becomes 2x3.
    /// </summary>
    public static implicit operator System.Drawing.Size(Size size) => new System.Drawing.Size((int)size.Width, (int)size.Height);

    public static implicit operator Size(SizeF sizeF) => new Size(sizeF.Width, sizeF.Height);

    public static implicit operator SizeF(Size size) => new SizeF((float)size.Width, (float)size.Height);

    public class Converter : JsonConverter<Size>
    {

        public override Size ReadJson(JsonReader reader, Type objectType, Size existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // A null token reads as a zero size instead of failing.
            if (reader.TokenType == JsonToken.Null)
            {
                return new Size(0, 0);
            }

            string? value = reader.Value?.ToString();

            // An empty string also reads as a zero size.
            if (value == null || string.IsNullOrEmpty(value))
            {
                return new Size(0, 0);
            }

            try
            {
                string[] parts = value.Split('x');
                return new Size(
                    double.Parse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture),
                    double.Parse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture)
                );
            }
            catch
            {
                // Any parse failure, including an input with no 'x' and so no second part, is
                // rethrown as JsonSerializationException quoting the input.
                throw new JsonSerializationException($"Invalid size format: '{value}'. Expected format: '{{width}}x{{height}}'");
            }
        }

        public override void WriteJson(JsonWriter writer, Size size, JsonSerializer serializer) => writer.WriteValue(size.ToString());
    }
}
