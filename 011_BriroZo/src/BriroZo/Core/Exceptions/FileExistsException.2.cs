/*
 * An IOException that names an existing file by its full path and keeps its FileInfo in File.
 */
using System.IO;

namespace BriroZo.Core.Exceptions;

public class FileExistsException(FileInfo file) : IOException($"The file ({file.FullName}) already exists")
{
    public readonly FileInfo File = file;
}
