/*
 * Loads the chosen image files into AnnotatedImageVM objects limited by
 * Settings.Current.MaxImageSize. Files that load are added to the collection, and the paths of
 * files that fail are listed in one message.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.ViewModels;

namespace TorraRa.Wpf;

public static class ImageImporter
{
	public static bool PromptAndImport(AnnotatedImageCollection annotatedImages)
	{
		var files = Prompts.OpenMultipleFiles("Select Image Files", BriroZo.Windows.IO.FileFilter.AllImageFiles);

		// A null result means no files were chosen; returning false tells the caller nothing was
		// added.
		if (files == null)
		{
			return false;
		}

		Import(annotatedImages, files);

		return true;
	}

	public static void Import(AnnotatedImageCollection annotatedImages, IEnumerable<FileInfo> imageFiles)
	{
		// ToList runs each file's load once, so adding the images and listing the skipped files
		// both read the same results.
		var result = imageFiles
			.Select(fileInfo => (fileInfo.FullName,
								 AnnotatedImage: BriroZo.Core.Globals.TryOrDefault(() => AnnotatedImageVM.FromFile(fileInfo.FullName, Settings.Current.MaxImageSize)))
			)
			.ToList();
		var imagesToAdd = result.Select(item => item.AnnotatedImage).OfType<AnnotatedImageVM>();
		annotatedImages.AddMany(imagesToAdd);

		// Files whose load result is null are the ones reported as skipped.
		var skippedFiles = result.Where(item => item.AnnotatedImage == null).Select(item => item.FullName).ToArray();

		if (skippedFiles.Length > 0)
		{
			Prompts.Message("Some files skipped", "The following files were skipped:\n\n" + skippedFiles.Join("\n"));
		}
	}
}
