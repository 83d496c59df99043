/*
 * An image file of a narrative, loaded into a System.Drawing image when the object is constructed.
 */
using System.IO;

using System.Drawing;

namespace TorraRa.Importers.Fire.Model;

sealed class NarrativePicture : ModelBase
{
  internal NarrativePicture(Narrative narrative, FileInfo imageFile) : base(narrative)
  {
    File = imageFile;
    Image = System.Drawing.Image.FromFile(imageFile.FullName);
  }

  internal FileInfo File { get; }
  internal Image Image { get; }
}
