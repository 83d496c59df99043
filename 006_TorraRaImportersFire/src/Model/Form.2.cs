/*
 * An immutable pair of a form name and its text contents.
 */
namespace TorraRa.Importers.Fire.Model;
sealed class Form {
    internal Form(string name, string contents) {
        Name = name;
        Contents = contents;
    }
    internal string Name { get; }
    internal string Contents { get; }
}
