namespace TorraRa.Model;

/// <summary>
/// Specifies the available formats for a library data file.
/// </summary>
/// <remarks>Use this enumeration to indicate whether a library file contains a single template or supports
/// multiple templates. This distinction may affect how the file is loaded, processed, or exported depending on the
/// application's requirements.</remarks>
public enum LibraryFormat
{
    /// <summary>
    /// Implicit values 0 and 1 make SingleTemplate the default; reordering changes any stored
    /// numbers.
    /// </summary>
    SingleTemplate,
    MultiTemplate
}
