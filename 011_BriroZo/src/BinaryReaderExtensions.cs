/*
 * Byte-reading helpers that reposition the reader's underlying stream, so the stream must support
 * Length and Position.
 */
using System.IO;

// ReSharper disable once CheckNamespace

/// <summary>
/// BinaryReader related extension methods grouped into a custom static class
/// </summary>
public static class BinaryReaderExtensions {
    /// <summary>
    /// The range is resolved against the stream length, e.g. 2..^1 on a 10-byte stream gives index
    /// 2 and count 7.
    /// </summary>
    public static byte[] ReadBytes(this BinaryReader binaryReader, Range range) {
        (int index, int count) = range.GetOffsetAndLength((int)binaryReader.BaseStream.Length);
        binaryReader.BaseStream.Position = index;
        return binaryReader.ReadBytes(count);
    }

    /// <summary>
    /// Rewinds to zero first, so earlier reads don't shorten the result.
    /// </summary>
    public static byte[] ReadAllBytes(this BinaryReader binaryReader) {
        binaryReader.BaseStream.Position = 0;
        return binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
    }

    /// <summary>
    /// Reads from the current position only.
    /// </summary>
    public static byte[] ReadBytesToEnd(this BinaryReader binaryReader) {
        long bytesRemaining = binaryReader.BaseStream.Length - binaryReader.BaseStream.Position;
        return binaryReader.ReadBytes((int)bytesRemaining);
    }
}
