/*
 * Gives WPF's abstract Selector a concrete subclass that adds no members.
 */
using System.Windows.Controls.Primitives;

namespace BriroZo.Wpf.Controls;

public class XamlBasedSelector : Selector
{ }
