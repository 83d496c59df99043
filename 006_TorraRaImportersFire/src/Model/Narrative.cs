using System.IO;

namespace TorraRa.Importers.Fire.Model;

sealed class Narrative: ModelBase
{
  internal Narrative(Component component, string narrativeInfo) : base(component)
  {
    Folder = component.Folder;
    // e.g.
    // "NYGC Able the Bold.MGC"
    // "NYAE Exit Lighting in Lifts (See 19.1, 19.12).BCD"


    IsIncluded = narrativeInfo[0] is 'Y';
    // Fixed layout: index 0 is the include flag, 1 the colour and 2 the type, and the rest is the
    // summary. Text shorter than three characters throws.
    ColorChar = narrativeInfo[1];
    NarrativeTypeChar = narrativeInfo[2];
    Summary = narrativeInfo[3..].Trim();

    // The full text comes from "<summary>.txt" in the component folder. If that read yields null,
    // the summary itself is used.
    var file = component.Folder.GetFile(Summary + ".txt");
    FullText = file.ReadContentsAsString()?.Trim() ?? Summary;
  }

  internal DirectoryInfo Folder { get; }
  internal bool          IsIncluded { get; } // Y|N
  internal char          ColorChar { get; } // E|G|M|N|S|H (violet)
  internal char          NarrativeTypeChar { get; } // A - Z
  internal string        Summary { get; }
  internal string        FullText { get; }

  internal NarrativePictureCollection Pictures { get => lazyPictures ?? (lazyPictures = new NarrativePictureCollection(this)); }

  private NarrativePictureCollection? lazyPictures;
}
