/*
 * Declares the ComponentResourceKeys for the theme's named styles, plus one markup extension per
 * style that resolves its key dynamically. A control can therefore take its style from the key, or
 * from the extension written in XAML, and will follow the theme dictionary if it is replaced.
 */
using System.Windows;


#nullable disable

namespace BriroZo.Wpf.Resources
{
    public static class Styles
    {
        /// <summary>
        /// Every key in this class is produced the same way as in Brushes: GenerateKey receives a
        /// lambda naming the field that is being initialised.
        /// </summary>
        public static ComponentResourceKey BlankListBoxItemStyleKey = ResourceKeyGenerator.GenerateKey(() => BlankListBoxItemStyleKey);

        public static ComponentResourceKey ControlBorderStyleKey = ResourceKeyGenerator.GenerateKey(() => ControlBorderStyleKey);

        public static ComponentResourceKey DataGridListStyleKey = ResourceKeyGenerator.GenerateKey(() => DataGridListStyleKey);

        public static ComponentResourceKey DockedButtonStyleKey = ResourceKeyGenerator.GenerateKey(() => DockedButtonStyleKey);

        public static ComponentResourceKey ExpanderToggleButtonStyleKey = ResourceKeyGenerator.GenerateKey(() => ExpanderToggleButtonStyleKey);

        public static ComponentResourceKey LabelSelectorStyleKey = ResourceKeyGenerator.GenerateKey(() => LabelSelectorStyleKey);

        public static ComponentResourceKey LinkButtonStyleKey = ResourceKeyGenerator.GenerateKey(() => LinkButtonStyleKey);

        public static ComponentResourceKey LinkStyleKey = ResourceKeyGenerator.GenerateKey(() => LinkStyleKey);

        /// <summary>
        /// No extension below references this key, so XAML reaches it through x:Static with
        /// DynamicResource or StaticResource.
        /// </summary>
        public static ComponentResourceKey OverlayTextStyleKey = ResourceKeyGenerator.GenerateKey(() => OverlayTextStyleKey);

        public static ComponentResourceKey TreeViewItemLeafStyleKey = ResourceKeyGenerator.GenerateKey(() => TreeViewItemLeafStyleKey);
    }

    /// <summary>
    /// Fits properties that hold a Style, such as ItemContainerStyle. It does not fit
    /// Style.BasedOn, because BasedOn is not a dependency property and cannot take a dynamic
    /// resource reference.
    /// </summary>
    public class BlankListBoxItemStyleExtension
       : DynamicResourceExtension
    {
        public BlankListBoxItemStyleExtension()
            : base(Styles.BlankListBoxItemStyleKey)
        { }
    }

    public class ControlBorderStyleExtension
       : DynamicResourceExtension
    {
        public ControlBorderStyleExtension()
            : base(Styles.ControlBorderStyleKey)
        { }
    }

    public class DataGridListStyleExtension
       : DynamicResourceExtension
    {
        public DataGridListStyleExtension()
            : base(Styles.DataGridListStyleKey)
        { }
    }

    /// <summary>
    /// Resolves the docked button style. The resource behind it is assumed to be a Style for a
    /// button-like target type.
    /// </summary>
    public class DockedButtonStyleExtension
        : DynamicResourceExtension
    {
        public DockedButtonStyleExtension()
            : base(Styles.DockedButtonStyleKey)
        { }
    }

    public class ExpanderToggleButtonStyleExtension
       : DynamicResourceExtension
    {
        public ExpanderToggleButtonStyleExtension()
            : base(Styles.ExpanderToggleButtonStyleKey)
        { }
    }

    public class LabelSelectorStyleExtension
        : DynamicResourceExtension
    {
        public LabelSelectorStyleExtension()
            : base(Styles.LabelSelectorStyleKey)
        { }
    }

    public class LinkButtonStyleExtension
       : DynamicResourceExtension
    {
        public LinkButtonStyleExtension()
            : base(Styles.LinkButtonStyleKey)
        { }
    }

    public class LinkStyleExtension
       : DynamicResourceExtension
    {
        public LinkStyleExtension()
            : base(Styles.LinkStyleKey)
        { }
    }

    /// <summary>
    /// Same pattern, used for TreeViewItem containers that have no children.
    /// </summary>
    public class TreeViewItemLeafStyleExtension : DynamicResourceExtension
    {
        public TreeViewItemLeafStyleExtension()
            : base(Styles.TreeViewItemLeafStyleKey)
        { }
    }
}
