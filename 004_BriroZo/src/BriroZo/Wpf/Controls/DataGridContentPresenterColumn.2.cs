/*
 * Provides a DataGrid column that shows each cell's bound value through a ContentPresenter, so
 * data templates decide how the value looks, with cell and header alignment taken from the column.
 * The same kind of element is produced for viewing and for editing, and setting Binding also fills
 * in a header from the binding path when none was given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BriroZo.Wpf.Controls;

public class DataGridContentPresenterColumn : DataGridBoundColumn
{
    public static readonly DependencyProperty HorizontalHeaderAlignmentProperty = DataGridColumnHelper.HorizontalHeaderAlignmentProperty.AddOwner(
        typeof(DataGridContentPresenterColumn)
    );

    public static readonly DependencyProperty VerticalHeaderAlignmentProperty = DataGridColumnHelper.VerticalHeaderAlignmentProperty.AddOwner(
        typeof(DataGridContentPresenterColumn)
    );

    /// <summary>
    /// Reuses FrameworkElement's own alignment property, so binding it on the generated presenter
    /// sets the presenter's real layout alignment; Stretch and Center are this column's defaults.
    /// </summary>
    public static readonly DependencyProperty HorizontalAlignmentProperty = FrameworkElement.HorizontalAlignmentProperty.AddOwner(
        typeof(DataGridContentPresenterColumn),
        new PropertyMetadata(HorizontalAlignment.Stretch)
    );

    public static readonly DependencyProperty VerticalAlignmentProperty = FrameworkElement.VerticalAlignmentProperty.AddOwner(
        typeof(DataGridContentPresenterColumn),
        new PropertyMetadata(VerticalAlignment.Center)
    );

    public DataGridContentPresenterColumn()
    {
        HeaderStyle = this.GetDefaultHeaderStyle();
    }
    protected override FrameworkElement GenerateElement(DataGridCell cell, Object dataItem)
    {
        var target = new ContentPresenter();
        target.SetBinding(HorizontalAlignmentProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);
        target.SetBinding(VerticalAlignmentProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);

        // Checked after the alignment bindings, so a column without a Binding fails on its first
        // generated cell, not when it is constructed.
        if (Binding == null)
            throw new InvalidOperationException("You must set the Binding property on the DataGridContentPresenterColumn");
        target.SetBinding(ContentPresenter.ContentProperty, Binding);
        return target;
    }
    protected override FrameworkElement GenerateEditingElement(DataGridCell cell, Object dataItem)
    {
        // No separate editor: edit mode gets a fresh presenter identical to the display one, so
        // entering edit mode changes nothing the cell shows.
        return GenerateElement(cell, dataItem);
    }
    public override BindingBase Binding
    {
        get
        {
            return base.Binding;
        }
        set
        {
            base.Binding = value;
            // Runs after the base setter so InitHeader reads the new binding's path.
            this.InitHeader();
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
