/*
 * Fills a folder tree with root nodes on construction: the desktop, documents, music, pictures and
 * videos folders as DirectoryInfo objects, followed by one DriveInfo per logical drive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using BriroZo.Wpf.Views;

namespace BriroZo.Wpf.Controls {

	public partial class FolderTree : TreeView {

		public FolderTree() :
		base() {

			InitializeComponent();

			var nodes = new List<object>();

			IEnumerable<DirectoryInfo> standardFolders = new[] {
				Environment.SpecialFolder.DesktopDirectory,
				Environment.SpecialFolder.MyDocuments,
				Environment.SpecialFolder.MyMusic,
				Environment.SpecialFolder.MyPictures,
				Environment.SpecialFolder.MyVideos
			}
				.Select(specialFolder => Environment.GetFolderPath(specialFolder))
				.Select(folderPath => new DirectoryInfo(folderPath));
			nodes.AddMany(standardFolders);

			IEnumerable<DriveInfo> drives = Environment.GetLogicalDrives().Select(logicalDrive => new DriveInfo(logicalDrive));
			nodes.AddMany(drives);

			// Both kinds of node share one list, wrapped in a FileSystemObjectCollectionView that
			// is asked to sort directories first.
			ItemsSource = new FileSystemObjectCollectionView(nodes, sortDirectoriesFirst: true);

		}

	}

}
