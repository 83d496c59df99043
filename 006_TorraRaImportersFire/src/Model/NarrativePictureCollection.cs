using System.Collections.ObjectModel;
using System.Linq;

namespace TorraRa.Importers.Fire.Model;

// Narrative "NYMI Ceiling Smoke Detector (Not Fitted).MIV"
// has Pictures "01 - Ceiling Smoke Detector (Not Fitted).JPG" etc.
sealed class NarrativePictureCollection: ReadOnlyCollection<NarrativePicture>
{
  internal NarrativePictureCollection(Narrative narrative)
    : base([])
  {
    // Each "?" stands for one character before the summary. Sorting by full path puts the pictures
    // in the order of that prefix.
    var pics = narrative.Folder.GetFiles("??" + narrative.Summary + ".*")
      .OrderBy(file => file.FullName);
    foreach(var picturePath in pics)
    {
      var item = new NarrativePicture(narrative, picturePath);
      this.Items.Add(item);
    }
  }
}
