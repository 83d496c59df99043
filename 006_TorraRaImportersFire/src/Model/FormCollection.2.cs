/*
 * Fills the collection with eight generated forms, "Form 1" through "Form 8" in order, each
 * holding text built from its name.
 */
using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;
sealed class FormCollection : ReadOnlyCollection<Form> {
    internal FormCollection(Library library) : base(new List<Form>()) {
        for (int i = 1; i <= 8; i++) {
            string name = $"Form {i}";
            string contents = $"This is the contents of {name}";
            Form form = new Form(name, contents);
            Items.Add(form);
        }
    }
}
