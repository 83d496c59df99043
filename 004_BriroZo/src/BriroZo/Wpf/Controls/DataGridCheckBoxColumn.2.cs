/*
 * Extends the stock check-box column so each generated CheckBox takes its alignment from the
 * column, writes toggles straight to the source, and ignores clicks while the column or its
 * enclosing DataGrid is read-only. The header's content alignment is bound to the column through
 * the helper's header style. The display CheckBox doubles as the editing element, so a cell keeps
 * the same control when it enters edit mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace BriroZo.Wpf.Controls;

public class DataGridCheckBoxColumn : System.Windows.Controls.DataGridCheckBoxColumn
{
    /// <summary>
    /// Reused in every cell's MultiBinding as the second converter input; the FindAncestor source
    /// resolves separately from each CheckBox up to the DataGrid that holds it.
    /// </summary>
    private Binding DataGridIsReadOnlyBinding = new Binding()
    {
        RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(DataGrid) },
        Path = new PropertyPath(DataGrid.IsReadOnlyProperty),
    };

    /// <summary>
    /// The same property as the helper's attached one, so the header style reads it from this
    /// column; here its default becomes Center instead of Left.
    /// </summary>
    public static readonly DependencyProperty HorizontalHeaderAlignmentProperty = DataGridColumnHelper.HorizontalHeaderAlignmentProperty.AddOwner(
        typeof(DataGridCheckBoxColumn),
        new PropertyMetadata(HorizontalAlignment.Center)
    );

    public static readonly DependencyProperty VerticalHeaderAlignmentProperty = DataGridColumnHelper.VerticalHeaderAlignmentProperty.AddOwner(
        typeof(DataGridCheckBoxColumn)
    );

    public static readonly DependencyProperty HorizontalAlignmentProperty = FrameworkElement.HorizontalAlignmentProperty.AddOwner(
        typeof(DataGridCheckBoxColumn),
        new PropertyMetadata(HorizontalAlignment.Center)
    );

    public static readonly DependencyProperty VerticalAlignmentProperty = FrameworkElement.VerticalAlignmentProperty.AddOwner(
        typeof(DataGridCheckBoxColumn),
        new PropertyMetadata(VerticalAlignment.Center)
    );

    public DataGridCheckBoxColumn()
    {
        HeaderStyle = this.GetDefaultHeaderStyle();
    }

    protected override FrameworkElement GenerateElement(DataGridCell cell, Object dataItem)
    {
        var target = (CheckBox)base.GenerateElement(cell, dataItem);
        // The column's alignment properties are AddOwner aliases of the FrameworkElement ones, so
        // these calls tie the CheckBox's real layout alignment to the column, two-way, updating on
        // each change.
        target.SetBinding(HorizontalAlignmentProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);
        target.SetBinding(VerticalAlignmentProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);
        // Uses the column's Binding, whose setter forced PropertyChanged, so each click pushes the
        // new IsChecked value to the source at once.
        target.SetBinding(ToggleButton.IsCheckedProperty, Binding);

        var sourceBinding = new Binding()
        {
            Source = this,
            Path = new PropertyPath(IsReadOnlyProperty),
        };

        var multiValueConverter = new Converters.InlineMultiConverter()
        {
            Convert = values =>
            {
                // Matching with 'is true' counts null or any non-bool value, such as an unresolved
                // input, as false. Example: column false, grid true gives !(false || true) =
                // false, so the box ignores clicks.
                bool isReadonly = values[0] is true;
                bool isDatagridReadOnly = values[1] is true;
                return !(isReadonly || isDatagridReadOnly);
            },
        };

        var multiBinding = new MultiBinding()
        {
            Bindings = {
                sourceBinding,
                DataGridIsReadOnlyBinding
            },
            Converter = multiValueConverter
        };
        target.SetBinding(UIElement.IsHitTestVisibleProperty, multiBinding);
        return target;
    }

    protected override FrameworkElement GenerateEditingElement(DataGridCell cell, Object dataItem)
    {
        // Returns the CheckBox already in the cell, so edit mode keeps the same control and its
        // read-only hit-test rule.
        return (FrameworkElement)cell.Content;
    }

    public override BindingBase Binding
    {
        get { return base.Binding; }
        set
        {
            // Only a plain Binding has its trigger changed, and the passed object itself is
            // modified; other BindingBase kinds pass through as given.
            var binding = value as Binding;
            if (binding != null)
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            base.Binding = value;
        }
    }
    public HorizontalAlignment HorizontalHeaderAlignment
    {
        get { return (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty); }
        set { SetValue(HorizontalHeaderAlignmentProperty, value); }
    }
    public VerticalAlignment VerticalHeaderAlignment
    {
        get { return (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty); }
        set { SetValue(VerticalHeaderAlignmentProperty, value); }
    }
    public HorizontalAlignment HorizontalAlignment
    {
        get { return (HorizontalAlignment)GetValue(HorizontalAlignmentProperty); }
        set { SetValue(HorizontalAlignmentProperty, value); }
    }
    public VerticalAlignment VerticalAlignment
    {
        get { return (VerticalAlignment)GetValue(VerticalAlignmentProperty); }
        set { SetValue(VerticalAlignmentProperty, value); }
    }
}
