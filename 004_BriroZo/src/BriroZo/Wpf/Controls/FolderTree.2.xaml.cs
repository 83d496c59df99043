/*
 * Fills the tree with the user's desktop, documents, music, pictures and videos folders, followed
 * by each logical drive. The resulting mixed list of DirectoryInfo and DriveInfo objects is
 * wrapped in a FileSystemObjectCollectionView and used as ItemsSource.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Controls;

using BriroZo.Wpf.Views;

namespace BriroZo.Wpf.Controls;

public partial class FolderTree : TreeView
{
	public FolderTree( )
	{
		InitializeComponent();

		// The list is typed as object so folders and drives can share one source, with folders
		// ahead of drives.
		var items = new List<object>();
		IEnumerable<DirectoryInfo> folders = new[]
		{
			Environment.SpecialFolder.DesktopDirectory,
			Environment.SpecialFolder.MyDocuments,
			Environment.SpecialFolder.MyMusic,
			Environment.SpecialFolder.MyPictures,
			Environment.SpecialFolder.MyVideos
		}
		.Select( specialFolder => Environment.GetFolderPath( specialFolder ) )
		.Select( folderPath => new DirectoryInfo( folderPath ) );

		items.AddMany( folders );

		IEnumerable<DriveInfo> drives = Environment.GetLogicalDrives()
			.Select( logicalDrive => new DriveInfo( logicalDrive ) );

		items.AddMany( drives );

		var source = new FileSystemObjectCollectionView( items, true );

		ItemsSource = source;
	}
}
