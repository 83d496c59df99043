using System.Windows;
using System.Windows.Data;

namespace BriroZo.Wpf.Views;

/// <summary>
/// This class implements a CollectionView that allows for the dynamic sorting of
/// file system elements of type DirectoryInfo, DriveInfo, and FileInfo.
/// </summary>
public class FileSystemObjectCollectionView : ListCollectionView
{
   #region Fields

   bool _sortDirectoriesFirst = true;

   #endregion

   #region Constructors

   /// <summary>
   /// The property is assigned before CustomSort, so a false argument refreshes once before the
   /// custom sorter exists.
   /// </summary>
   public FileSystemObjectCollectionView(System.Collections.IList list, bool sortDirectoriesFirst = true) : base(list)
   {
      SortDirectoriesFirst = sortDirectoriesFirst;

      CustomSort = new FileSystemObjectSorter(this);
   }

   #endregion

   public bool SortDirectoriesFirst
   {
      get => _sortDirectoriesFirst;
      set
      {
         if (_sortDirectoriesFirst == value) { return; } // no change

         _sortDirectoriesFirst = value;
         // The sorter reads this property at compare time, so only a re-sort applies the change.
         Refresh();
      }
   }

   #region Extension Methods

   /// <summary>
   /// Inherited attached property for XAML use. It is separate from the instance property above and
   /// does not change it.
   /// </summary>
   public static readonly DependencyProperty SortDirectoriesFirstProperty = DependencyProperty.RegisterAttached(
      "SortDirectoriesFirst", 
      typeof(bool), 
      typeof(FileSystemObjectCollectionView), 
      new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits)
   );

   public static bool GetSortDirectoriesFirst(DependencyObject obj) => (bool) obj.GetValue(SortDirectoriesFirstProperty);
   public static void SetSortDirectoriesFirst(DependencyObject obj, bool value) => obj.SetValue(SortDirectoriesFirstProperty, value);

   #endregion

   #region Sorter Type

   class FileSystemObjectSorter : System.Collections.IComparer
   {
      public FileSystemObjectCollectionView Owner { get; }
      public FileSystemObjectSorter(FileSystemObjectCollectionView owner)  // CTOR
      {
         Owner = owner;
      }

      /// <summary>
      /// Like types compare case-insensitively: drives by Name, directories and files by FullName.
      /// With SortDirectoriesFirst false, directories and files interleave by path. For example,
      /// file "C:\a\b.txt" sorts before directory "C:\a\c".
      /// </summary>
      public int Compare(object? x, object? y)
      {
         // NOTE: Drives come first
         if (x is System.IO.DriveInfo x_d)
         {
            if (y is System.IO.DriveInfo y_d) return string.Compare(x_d.Name, y_d.Name, true);
            return 1; // y was a DirectoryInfo or FileInfo, so y takes precedence
         }

         // NOTE: Directories come second
         if (x is System.IO.DirectoryInfo x_diri)
         {
            if (y is System.IO.DriveInfo) return -1; // y was a drive, so x takes precedence
            if (y is System.IO.DirectoryInfo y_diri) return string.Compare(x_diri.FullName, y_diri.FullName, true);
            if (y is System.IO.FileInfo y_fi)
            {
               // If we want to sort directories first, then x takes precedence, otherwise compare them in case files should be sorted first
               return Owner.SortDirectoriesFirst ? -1 : string.Compare(x_diri.FullName, y_fi.FullName, true);
            }
            // Against y of any other type, x sorts first.
            return -1;
         }

         // NOTE: Files come third
         if (x is System.IO.FileInfo x_fi)
         {
            if (y is System.IO.DriveInfo) return -1;
            if (y is System.IO.DirectoryInfo y_diri)
            {
               // If we want to sort directories first, then y takes precedence, otherwise compare them in case files should be sorted first
               return Owner.SortDirectoriesFirst ? 1 : string.Compare(x_fi.FullName, y_diri.FullName, true);
            }
            if (y is System.IO.FileInfo y_fi) return string.Compare(x_fi.FullName, y_fi.FullName, true);
            return -1;
         }

         // An x of any other type compares equal to everything.
         return 0; // x and y (regardless of types) are the same during an equality comparison
      }
   }

   #endregion
}
