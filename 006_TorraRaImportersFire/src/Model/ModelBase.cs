/*
 * Base for model nodes: each keeps its parent and the root library, and the library node refers to
 * itself.
 */
namespace TorraRa.Importers.Fire.Model;

abstract class ModelBase
{
  protected ModelBase(ModelBase parent)
  {
    Parent = parent;
    Library = (parent?.Library ?? this as Library)!;
  }

  internal ModelBase Parent { get; }

  internal Library Library { get; }

  internal bool IsSelected { get; private set; }

  protected void SetSelected()
  {
    if (IsSelected)
    {
      return;
    }

    IsSelected = true;
    Parent?.SetSelected();
  }
}
