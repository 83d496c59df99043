using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace BriroZo.Wpf.Views;

/// <summary>
/// A <see cref="ListCollectionView"/> that allows a property of its target to control whether
/// directories are sorted first or interleaved with files.
/// </summary>
public class FileSystemObjectCollectionView : ListCollectionView
{
    /// <summary>
    /// Holds the <see cref="SortDirectoriesFirst"/> property value.
    /// </summary>
    bool _sortDirectoriesFirst = true;

    /// <summary>
    /// Constructs an instance of this collection view rom the specified non-geberic list.
    /// </summary>
    /// <param name="list">The <see cref="IList"/> source for the collection.</param>
    /// <param name="sortDirectoriesFirst">Whether to sort directories first or not, defaults to true.</param>
    public FileSystemObjectCollectionView(IList list, bool sortDirectoriesFirst = true) : base(list)
    {
        // Set before CustomSort is assigned, so the setter's Refresh happens before the custom
        // sorter exists.
        SortDirectoriesFirst = sortDirectoriesFirst;
        // Assigning CustomSort sorts the view with this comparer.
        CustomSort = new FileSystemObjectSorter(this);
    }

    class FileSystemObjectSorter : IComparer
    {
        public FileSystemObjectSorter(FileSystemObjectCollectionView owner) => Owner = owner;
        public FileSystemObjectCollectionView Owner { get; }

        public int Compare(object x, object y)
        {
            // Drives sort after directories and files. Two non-file-system objects compare as
            // equal, so their relative order is left to the sort.
            if (x is DriveInfo)
            {
                // Drives compare by name, ignoring case.
                if (y is DriveInfo) return string.Compare(((DriveInfo)x).Name, ((DriveInfo)y).Name, true);
                else return 1; // drives after everything else
            }
            else if (x is DirectoryInfo)
            {
                if (y is DriveInfo) return -1; // always directories before drives
                else if (y is DirectoryInfo) return string.Compare(((DirectoryInfo)x).FullName, ((DirectoryInfo)y).FullName, true);
                else if (y is FileInfo) return Owner.SortDirectoriesFirst ? -1 : string.Compare(((DirectoryInfo)x).FullName, ((FileInfo)y).FullName, true);
                else return -1; // other objects after items
            }
            else if (x is FileInfo)
            {
                if (y is DriveInfo) return -1; // always files before drives
                else if (y is DirectoryInfo) return Owner.SortDirectoriesFirst ? 1 : string.Compare(((FileInfo)x).FullName, ((DirectoryInfo)y).FullName, true);
                else if (y is FileInfo) return string.Compare(((FileInfo)x).FullName, ((FileInfo)y).FullName, true);
                else return -1; // other objects after items
            }
            else return 0; // other objects unchanged
        }
    }

    /// <summary>
    /// Gets or sets whether to sort directories first in the collection.
    /// </summary>
    public bool SortDirectoriesFirst
    {
        get { return _sortDirectoriesFirst; }

        set
        {
            if (_sortDirectoriesFirst == value) return;
            _sortDirectoriesFirst = value;
            // Refresh re-sorts the view so the new grouping shows at once.
            Refresh();
        }
    }

    /// <summary>
    /// Indicates whether to sort directories first in the collection.
    /// </summary>
    public static readonly DependencyProperty SortDirectoriesFirstProperty = DependencyProperty.RegisterAttached("SortDirectoriesFirst", typeof(bool),
        typeof(FileSystemObjectCollectionView), new FrameworkPropertyMetadata((bool)true, FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>
    /// This attached property is separate from the SortDirectoriesFirst instance property; nothing
    /// shown copies one into the other.
    /// </summary>
    public static bool GetSortDirectoriesFirst(DependencyObject obj) => (bool)obj.GetValue(SortDirectoriesFirstProperty);

    public static void SetSortDirectoriesFirst(DependencyObject obj, bool value) => obj.SetValue(SortDirectoriesFirstProperty, value);
}
