/*
 * Base for every model node: it records the parent and the owning Library, which is inherited from
 * the parent or, for a parentless Library, is the node itself.
 */
namespace TorraRa.Importers.Fire.Model;
abstract class ModelBase {
    protected ModelBase(ModelBase? parent) {
        Parent = parent;
        // Inside the base constructor, this is already the derived object, so the cast succeeds
        // for a Library root.
        this.Library = parent?.Library ?? this as Library;
    }
    internal ModelBase? Parent { get; }
    internal Library? Library { get; }
    internal bool IsSelected { get; private set; }
    protected void SetSelected() {
        // Stops the upward walk at the first node that is already selected, since its ancestors
        // were marked when it was.
        if (IsSelected) return;
        IsSelected = true;
        Parent?.SetSelected();
    }
}
