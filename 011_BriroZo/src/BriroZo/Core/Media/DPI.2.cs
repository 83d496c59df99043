/*
 * Represents dots per inch for each axis and converts implicitly from a single double. In JSON it
 * is stored as a compact string that the nested converter writes and parses.
 */
using Newtonsoft.Json;
using System.Globalization;

namespace BriroZo.Core.Media;

[JsonConverter(typeof(Converter))]
public record struct DPI(double X, double Y)
{
    public DPI(double value) : this(value, value) { }

    [JsonIgnore]
    public double AspectRatio => Y == 0 ? 0 : X / Y;

    /// <summary>
    /// Equal axes print one number, e.g. 96; unequal ones print 300x150. Both use invariant culture
    /// so the converter can parse them back.
    /// </summary>
    public override readonly string ToString() =>
        X == Y ?
            string.Format(CultureInfo.InvariantCulture, "{0:G}", X) :
            string.Format(CultureInfo.InvariantCulture, "{0:G}x{1:G}", X, Y);

    public static implicit operator DPI(double value) => new(value, value);


    public class Converter : JsonConverter<DPI>
    {
        public override void WriteJson(JsonWriter writer, DPI dpi, JsonSerializer serializer) =>
            writer.WriteValue(dpi.ToString());

        public override DPI ReadJson(JsonReader reader, Type objectType, DPI existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Null tokens and empty strings read as 0 by 0 rather than failing.
            if (reader.TokenType == JsonToken.Null)
                return new DPI(0, 0);

            string? stringValue = reader.Value?.ToString();
            if (string.IsNullOrEmpty(stringValue))
                return new DPI(0, 0);

            try
            {
                // A value without an x, such as 96, uses the same number for both axes.
                string[] components = stringValue.Split('x');
                double width = double.Parse(components[0], NumberStyles.Float, CultureInfo.InvariantCulture);
                double height = components.Length == 2 ?
                    double.Parse(components[1], NumberStyles.Float, CultureInfo.InvariantCulture) :
                    width;

                return new(width, height);
            }
            catch
            {
                // Any parse failure surfaces as a serialization exception that quotes the text.
                throw new Newtonsoft.Json.JsonSerializationException($"Invalid size format: '{stringValue}'. Expected format: '{{width}}x{{height}}'");
            }
        }
    }
}
