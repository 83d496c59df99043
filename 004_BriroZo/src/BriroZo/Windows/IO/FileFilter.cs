namespace BriroZo.Windows.IO;

/// <summary>
/// A file dialog filter ("Description|*.ext;*.ext2"). Filters combine with | into one filter string
/// offering each choice in turn, and convert to the string that the file dialogs take.
/// </summary>
public sealed class FileFilter
{
    public static FileFilter AllFiles { get; } = new("All Files (*.*)|*.*");
    public static FileFilter PdfFiles { get; } = new("PDF Files (*.pdf)|*.pdf");
    public static FileFilter AllImageFiles { get; } = new("Image Files (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff");

    public FileFilter(string filter) => Filter = filter;

    public string Filter { get; }

    public static FileFilter operator |(FileFilter first, FileFilter second) => new(first.Filter + "|" + second.Filter);

    public static implicit operator string(FileFilter fileFilter) => fileFilter?.Filter;

    public override string ToString() => Filter;
}
