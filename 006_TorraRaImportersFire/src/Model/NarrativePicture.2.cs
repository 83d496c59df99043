/*
 * Pairs an image file with the System.Drawing image loaded from it in the constructor, as a child
 * of its narrative.
 */
using Image = System.Drawing.Image;

namespace TorraRa.Importers.Fire.Model;
sealed class NarrativePicture : ModelBase {
    internal NarrativePicture(Narrative narrative, FileInfo imageFile) : base(narrative) {
        File = imageFile;
        Image = Image.FromFile(imageFile.FullName);
    }
    internal FileInfo File { get; }
    internal Image Image { get; }
}
