/*
 * Turns bytes into text: two-digit lowercase hex, or decimal numbers, each byte joined by a
 * separator.
 */
namespace BriroZo.Core;

public static class ByteExtensions
{
    public static String AsHex(this byte thisByte)
    {
        // The "x2" format pads to two digits, so 10 gives "0a" and 255 gives "ff".
        return String.Format("{0:x2}", thisByte);
    }

    public static String AsHex(this byte[] bytes, string separator = " ")
    {
        // For example, { 1, 255 } with the default separator gives "01 ff".
        return string.Join(separator, bytes.Select(AsHex));
    }

    public static String AsAscii(this byte thisByte)
    {
        // Gives the decimal value as text, so 65 gives "65".
        return thisByte.ToString();
    }

    public static String AsAscii(this byte[] bytes, string separator = " ")
    {
        return string.Join(separator, bytes);
    }
}
