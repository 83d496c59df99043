/*
 * Declares resource keys for shared styles and, for each one, a markup extension that references
 * the style dynamically. XAML can then write a short extension name instead of the full key, and
 * the styled element picks up later changes to the style resource.
 */
using System.Windows;

namespace BriroZo.Wpf.Resources;

public static class Styles
{
    /// <summary>
    /// Each key is created once by GenerateKey during static initialization. A style resolves only
    /// if a resource is defined under the same key.
    /// </summary>
    public static ComponentResourceKey
        BlankListBoxItemStyleKey = GenerateKey(() => BlankListBoxItemStyleKey),
        ControlBorderStyleKey = GenerateKey(() => ControlBorderStyleKey),
        DataGridListStyleKey = GenerateKey(() => DataGridListStyleKey),
        DockedButtonStyleKey = GenerateKey(() => DockedButtonStyleKey),
        ExpanderToggleButtonStyleKey = GenerateKey(() => ExpanderToggleButtonStyleKey),
        LabelSelectorStyleKey = GenerateKey(() => LabelSelectorStyleKey),
        LinkButtonStyleKey = GenerateKey(() => LinkButtonStyleKey),
        LinkStyleKey = GenerateKey(() => LinkStyleKey),
        TreeViewItemLeafStyleKey = GenerateKey(() => TreeViewItemLeafStyleKey);
}

/// <summary>
/// The parameterless constructors allow use from XAML without arguments.
/// </summary>
public class BlankListBoxItemStyleExtension() : DynamicResourceExtension(Styles.BlankListBoxItemStyleKey);

public class ControlBorderStyleExtension() : DynamicResourceExtension(Styles.ControlBorderStyleKey);

public class DataGridListStyleExtension() : DynamicResourceExtension(Styles.DataGridListStyleKey);

public class DockedButtonStyleExtension() : DynamicResourceExtension(Styles.DockedButtonStyleKey);

public class ExpanderToggleButtonStyleExtension() : DynamicResourceExtension(Styles.ExpanderToggleButtonStyleKey);

public class LabelSelectorStyleExtension() : DynamicResourceExtension(Styles.LabelSelectorStyleKey);

public class LinkButtonStyleExtension() : DynamicResourceExtension(Styles.LinkButtonStyleKey);

public class LinkStyleExtension() : DynamicResourceExtension(Styles.LinkStyleKey);

public class TreeViewItemLeafStyleExtension() : DynamicResourceExtension(Styles.TreeViewItemLeafStyleKey);
