/*
 * Fills a library's form list with eight generated forms, "Form 1" through "Form 8", each with
 * contents naming itself.
 */
using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;

sealed class FormCollection : ReadOnlyCollection<Form>
{
  internal FormCollection(Library library)
    : base([])
  {
    for (int i = 1; i <= 8; i++)
    {
      string name = $"Form {i}";
      string contents = "This is the contents of " + name;
      var item = new Form(name, contents);
      this.Items.Add(item);
    }
  }
}
