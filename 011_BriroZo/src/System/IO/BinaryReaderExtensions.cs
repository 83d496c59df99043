namespace System.IO;

public static class BinaryReaderExtensions
{
	/// <summary>
	/// The range is resolved against the stream length, so ^4.. on a 10-byte stream reads offset 6,
	/// length 4. The stream must be seekable.
	/// </summary>
	public static byte[] ReadBytes(this BinaryReader binaryReader, Range range)
	{
		(int offset, int length) = range.GetOffsetAndLength(((int)binaryReader.BaseStream.Length));
		binaryReader.BaseStream.Position = offset;
		return binaryReader.ReadBytes(length);
	}

	/// <summary>
	/// Read the entire file contents, regardless of the current position of the reader.
	/// </summary>
	public static byte[] ReadAllBytes(this BinaryReader binaryReader)
	{
		// Afterwards the reader sits at the end of the stream.
		binaryReader.BaseStream.Position = 0;
		return binaryReader.ReadBytes((int)binaryReader.BaseStream.Length); // the standard ReadBytes reads to the end of the file from the current position
	}

	/// <summary>
	/// Read the file contents from the reader's current position to the end of the file,
	/// </summary>
	public static byte[] ReadBytesToEnd(this BinaryReader binaryReader)
	{
		var numberOfUnreadBytes = binaryReader.BaseStream.Length - binaryReader.BaseStream.Position;
		return binaryReader.ReadBytes((int)numberOfUnreadBytes);
	}
}
