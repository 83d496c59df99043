/*
 * IOException for a file already present, keeping the FileInfo on File for handlers.
 */
using System.IO;

namespace BriroZo.Core.Exceptions
{
	public class FileExistsException : IOException
	{
		public readonly FileInfo File;

		public FileExistsException(FileInfo file) : base($"The file ({file.FullName}) already exists")
		{
			File = file;
		}
	}
}
