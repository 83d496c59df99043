/*
 * Every constructed file adds itself to a static list, which SaveAll walks to call Save on each
 * one.
 */
using System.Collections.ObjectModel;

namespace BriroZo.Core.Settings;

public abstract class PersistableFile
{
	static List<PersistableFile> _allFiles = new List<PersistableFile>();
	public static ReadOnlyCollection<PersistableFile> AllFiles {get;} = _allFiles.AsReadOnly();

	public static void SaveAll()
		=> AllFiles.ForEach(file => file.Save());

	public abstract void Save();

	protected PersistableFile()
	{
		_allFiles.Add(this);
	}
}
