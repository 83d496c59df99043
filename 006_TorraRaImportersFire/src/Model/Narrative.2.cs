/*
 * Parses one line of a component's narrative list. Character 0 is the include flag ('Y' means
 * included), characters 1 and 2 are color and type codes, and the trimmed rest is the summary.
 * Full text loads eagerly, and pictures load lazily.
 */
namespace TorraRa.Importers.Fire.Model;
sealed class Narrative : ModelBase {
    internal Narrative(Component component, string narrativeInfo) : base(component) {
        Folder = component.Folder;
        // Example: "YR2 Smoke damage" gives IsIncluded true, ColorChar 'R', NarrativeTypeChar '2'
        // and Summary "Smoke damage". A line shorter than three characters throws here.
        IsIncluded = narrativeInfo[0] == IncludeCharacter;
        ColorChar = narrativeInfo[1];
        NarrativeTypeChar = narrativeInfo[2];
        Summary = narrativeInfo.Substring(3).Trim();
        FileInfo file = component.Folder.GetFile(Summary + ".txt");
        // Text comes from "<summary>.txt", falling back to the summary when nothing is read.
        FullText = file.ReadContentsAsString()?.Trim() ?? Summary;
    }
    internal DirectoryInfo Folder { get; }
    internal bool IsIncluded { get; }
    internal char ColorChar { get; }
    internal char NarrativeTypeChar { get; }
    internal string Summary { get; }
    internal string FullText { get; }
    internal NarrativePictureCollection Pictures => lazyPictures ??= new NarrativePictureCollection(this);
    NarrativePictureCollection? lazyPictures;
    const char IncludeCharacter = 'Y';
}
