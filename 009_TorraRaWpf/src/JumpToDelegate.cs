using TorraRa.Model;

namespace TorraRa.Wpf;

/// <summary>
/// Callback signature that takes one ContextItem and returns nothing.
/// </summary>
public delegate void JumpToDelegate(ContextItem contextItem);
