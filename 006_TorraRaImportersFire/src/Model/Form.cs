/*
 * A named form holding its text contents, both fixed at construction.
 */
namespace TorraRa.Importers.Fire.Model;

sealed class Form(string name, string contents)
{
  internal string Name { get; } = name;
  internal string Contents { get; } = contents;
}
