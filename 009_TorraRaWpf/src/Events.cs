/*
 * Declares a callback type that receives the ContextItem to jump to.
 */
using TorraRa.Model;

namespace TorraRa.Wpf;

#region Delegates

public delegate void JumpToDelegate(ContextItem contextItem);

#endregion Delegates
