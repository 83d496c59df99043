namespace System;

/// <summary>
/// <see cref="FileSystemIconSize"/> defines the size of a file system icon.
/// </summary>
public enum FileSystemIconSize
{
    /// <summary>
    /// Declared in System, so callers need no extra namespace import.
    /// </summary>
    Large = 0,
    Small = 1,
}
