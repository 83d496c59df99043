/*
 * Holds the ComponentResourceKey values used to store and look up shared styles for forms,
 * buttons, headers and dialogs. Each key is produced by ResourceKeyGenerator.GenerateKey from a
 * lambda that names the field being initialized. The markup extensions in this namespace pass
 * several of these keys to DynamicResourceExtension, so XAML can write a short tag instead of a
 * full key reference. Because the lookup is dynamic, a style stored under one of these keys is
 * resolved when the element needs it and is reapplied if the resource changes.
 */
using System.Windows;
using BriroZo.Wpf;

namespace TorraRa.Wpf.Resources;

public static class Styles
{
    /// <summary>
    /// The first eight keys serve as style keys for form fields and text boxes, and each has a
    /// matching markup extension class.
    /// </summary>
    public static ComponentResourceKey FormFieldKey       = ResourceKeyGenerator.GenerateKey(() => FormFieldKey);
    public static ComponentResourceKey TextBoxKey         = ResourceKeyGenerator.GenerateKey(() => TextBoxKey);
    public static ComponentResourceKey WideTextBoxKey     = ResourceKeyGenerator.GenerateKey(() => WideTextBoxKey);
    public static ComponentResourceKey LargeTextBoxKey    = ResourceKeyGenerator.GenerateKey(() => LargeTextBoxKey);
    public static ComponentResourceKey MultiLineTextBoxKey    = ResourceKeyGenerator.GenerateKey(() => MultiLineTextBoxKey);
    public static ComponentResourceKey ListTextBoxKey         = ResourceKeyGenerator.GenerateKey(() => ListTextBoxKey);
    public static ComponentResourceKey LargeMultiLineTextBoxKey = ResourceKeyGenerator.GenerateKey(() => LargeMultiLineTextBoxKey);
    public static ComponentResourceKey LargeListTextBoxKey      = ResourceKeyGenerator.GenerateKey(() => LargeListTextBoxKey);
    /// <summary>
    /// The keys from here on are declared readonly; only DialogContentBorderStyleKey among them has
    /// its own markup extension.
    /// </summary>
    public static readonly ComponentResourceKey DialogContentBorderStyleKey = ResourceKeyGenerator.GenerateKey(() => DialogContentBorderStyleKey);
    public static readonly ComponentResourceKey FlatToggleButtonKey = ResourceKeyGenerator.GenerateKey(() => FlatToggleButtonKey);
    public static readonly ComponentResourceKey FlatButtonPanelKey  = ResourceKeyGenerator.GenerateKey(() => FlatButtonPanelKey);
    public static readonly ComponentResourceKey SegmentedButtonInvertedLeftKey  = ResourceKeyGenerator.GenerateKey(() => SegmentedButtonInvertedLeftKey);
    public static readonly ComponentResourceKey SegmentedButtonInvertedCenterKey = ResourceKeyGenerator.GenerateKey(() => SegmentedButtonInvertedCenterKey);
    public static readonly ComponentResourceKey SegmentedButtonInvertedRightKey  = ResourceKeyGenerator.GenerateKey(() => SegmentedButtonInvertedRightKey);
    public static readonly ComponentResourceKey SegmentedToggleButtonInvertedLeftKey  = ResourceKeyGenerator.GenerateKey(() => SegmentedToggleButtonInvertedLeftKey);
    public static readonly ComponentResourceKey SegmentedToggleButtonInvertedCenterKey = ResourceKeyGenerator.GenerateKey(() => SegmentedToggleButtonInvertedCenterKey);
    public static readonly ComponentResourceKey SegmentedToggleButtonInvertedRightKey  = ResourceKeyGenerator.GenerateKey(() => SegmentedToggleButtonInvertedRightKey);
    public static readonly ComponentResourceKey SectionHeaderTextBlockKey  = ResourceKeyGenerator.GenerateKey(() => SectionHeaderTextBlockKey);
    public static readonly ComponentResourceKey SectionHeaderTextBlock2Key = ResourceKeyGenerator.GenerateKey(() => SectionHeaderTextBlock2Key);
    public static readonly ComponentResourceKey VectorButtonStyleKey = ResourceKeyGenerator.GenerateKey(() => VectorButtonStyleKey);
    public static readonly ComponentResourceKey ToolButtonKey        = ResourceKeyGenerator.GenerateKey(() => ToolButtonKey);
    public static readonly ComponentResourceKey HotToolButtonKey     = ResourceKeyGenerator.GenerateKey(() => HotToolButtonKey);
    public static readonly ComponentResourceKey CompactButtonKey     = ResourceKeyGenerator.GenerateKey(() => CompactButtonKey);
}
