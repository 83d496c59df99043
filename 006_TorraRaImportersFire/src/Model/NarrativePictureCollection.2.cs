/*
 * Collects a narrative's pictures from its folder: files whose names have two wildcard characters
 * before the summary and any extension, sorted by full path.
 */
using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;
sealed class NarrativePictureCollection : ReadOnlyCollection<NarrativePicture> {
    internal NarrativePictureCollection(Narrative narrative) : base(new List<NarrativePicture>()) {
        var files = from file in narrative.Folder.GetFiles("??" + narrative.Summary + ".*") orderby file.FullName select file;
        foreach (var file in files) {
            // Each picture loads its image immediately, so building this collection reads every
            // matching file.
            var narrativePicture = new NarrativePicture(narrative, file);
            Items.Add(narrativePicture);
        }
    }
}
