using System.Windows;
using BriroZo.Wpf;

namespace TorraRa.Wpf.Resources
{
    /// <summary>
    /// This class holds only the keys; the styles live in XAML resources under them. Through the
    /// extensions below, a key with no resource leaves the property at its default and does not
    /// throw.
    /// </summary>
    public static class Styles
    {
        #region Styles
        /// <summary>
        /// Resource Key for NoInline with layered label field
        /// </summary>
        public static ComponentResourceKey FormFieldKey = ResourceKeyGenerator.GenerateKey(() => FormFieldKey);
        /// <summary>
        /// Resource Key for TextBox as a field
        /// </summary>
        public static ComponentResourceKey TextBoxKey  = ResourceKeyGenerator.GenerateKey(() => TextBoxKey);
        /// <summary>
        /// Resource Key for TextBox Field which is somewhat wider than usual
        /// </summary>
        public static ComponentResourceKey WideTextBoxKey  = ResourceKeyGenerator.GenerateKey(() => WideTextBoxKey);
        /// <summary>
        /// Resource Key for TextBox Field which is quite wide
        /// </summary>
        public static ComponentResourceKey LargeTextBoxKey  = ResourceKeyGenerator.GenerateKey(() => LargeTextBoxKey);
        /// <summary>
        /// Resource Key for TextBox as a Multi-line field
        /// </summary>
        public static ComponentResourceKey MultiLineTextBoxKey  = ResourceKeyGenerator.GenerateKey(() => MultiLineTextBoxKey);
        /// <summary>
        /// Resource Key for TextBox Field that extends as a list expands vertically
        /// </summary>
        public static ComponentResourceKey ListTextBoxKey  = ResourceKeyGenerator.GenerateKey(() => ListTextBoxKey);
        /// <summary>
        /// Resource Key for TextBox as a wide Multi-line field
        /// </summary>
        public static ComponentResourceKey LargeMultiLineTextBoxKey  = ResourceKeyGenerator.GenerateKey(() => LargeMultiLineTextBoxKey);
        /// <summary>
        /// Resource Key for TextBox Field that extends as a list expands very quite wide
        /// </summary>
        public static ComponentResourceKey LargeListTextBoxKey  = ResourceKeyGenerator.GenerateKey(() => LargeListTextBoxKey);
        #endregion

        #region Dialogs

        /// <summary>
        /// Resource Key for DialogContent style
        /// </summary>
        public static readonly ComponentResourceKey DialogContentBorderStyleKey = ResourceKeyGenerator.GenerateKey(() => DialogContentBorderStyleKey);

        #endregion
    }

    #region Styles

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.FormFieldKey">the Field Style</see>
    /// </summary>
    public class FormFieldStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {FormFieldStyle} in XAML, because the Extension suffix may be dropped. As a
        /// dynamic resource, it follows a later replacement of the style.
        /// </summary>
        public FormFieldStyleExtension() : base(Resources.Styles.FormFieldKey) { }
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.TextBoxKey">TextBox Field Style</see>
    /// </summary>
    public class FormTextBoxStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {FormTextBoxStyle} in XAML, and it follows a later replacement of the style.
        /// </summary>
        public FormTextBoxStyleExtension() : base(Resources.Styles.TextBoxKey) { }
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.WideTextBoxKey">WideTextBox Field Style</see>
    /// </summary>
    public class FormWideTextBoxStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {FormWideTextBoxStyle} in XAML, and it follows a later replacement of the style.
        /// </summary>
        public FormWideTextBoxStyleExtension() : base(Resources.Styles.WideTextBoxKey) { }
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.LargeTextBoxKey">LargeTextBox Field Style</see>
    /// </summary>
    public class FormLargeTextBoxStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {FormLargeTextBoxStyle} in XAML, and it follows a later replacement of the
        /// style.
        /// </summary>
        public FormLargeTextBoxStyleExtension() : base(Resources.Styles.LargeTextBoxKey) { }
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.MultiLineTextBoxKey">MultiLineTextBox Field Style</see>
    /// </summary>
    public class FormMultiLineTextBoxStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {FormMultiLineTextBoxStyle} in XAML, and it follows a later replacement of the
        /// style.
        /// </summary>
        public FormMultiLineTextBoxStyleExtension() : base(Resources.Styles.MultiLineTextBoxKey) { }
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.ListTextBoxKey">ListTextBox Field Style</see>
    /// </summary>
    public class FormListTextBoxStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {FormListTextBoxStyle} in XAML, and it follows a later replacement of the style.
        /// </summary>
        public FormListTextBoxStyleExtension() : base(Resources.Styles.ListTextBoxKey) { }
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.LargeMultiLineTextBoxKey">LargeMultiLineTextBox Field Style</see>
    /// </summary>
    public class FormLargeMultiLineTextBoxStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {FormLargeMultiLineTextBoxStyle} in XAML, and it follows a later replacement of
        /// the style.
        /// </summary>
        public FormLargeMultiLineTextBoxStyleExtension() : base(Resources.Styles.LargeMultiLineTextBoxKey) { }
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.LargeListTextBoxKey">LargeListTextBox Field Style</see>
    /// </summary>
    public class FormLargeListTextBoxStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {FormLargeListTextBoxStyle} in XAML, and it follows a later replacement of the
        /// style.
        /// </summary>
        public FormLargeListTextBoxStyleExtension() : base(Resources.Styles.LargeListTextBoxKey) { }
    }
    #endregion

    #region Dialogs

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Styles.DialogContentBorderStyleKey">DialogContentBorder Style</see>
    /// </summary>
    public class DialogContentBorderStyleExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {DialogContentBorderStyle} in XAML. This is the only key here declared readonly.
        /// </summary>
        public DialogContentBorderStyleExtension() : base(Resources.Styles.DialogContentBorderStyleKey) { }
    }

    #endregion

}
