/*
 * Extends the stock checkbox column so header and checkbox alignment can be set on the column, and
 * a click on the displayed checkbox writes straight to the bound value. GenerateElement takes the
 * checkbox built by the base class and takes its alignment from the column. It rebinds IsChecked
 * and lets the checkbox be clicked only while neither the column nor its DataGrid is read-only.
 * GenerateEditingElement returns that same checkbox, so entering edit mode swaps nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using BriroZo.Wpf.Converters;

// ReSharper disable once CheckNamespace
namespace BriroZo.Wpf.Controls;

public class DataGridCheckBoxColumn : System.Windows.Controls.DataGridCheckBoxColumn
{
	/// <summary>
	/// Overrides the helper's Left default, so headers of this column are centred unless set
	/// otherwise.
	/// </summary>
	public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
	   DataGridColumnHelper.HorizontalHeaderAlignmentProperty
								  .AddOwner(typeof(DataGridCheckBoxColumn), new PropertyMetadata(HorizontalAlignment.Center));

	public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
	   DataGridColumnHelper.VerticalHeaderAlignmentProperty.AddOwner(typeof(DataGridCheckBoxColumn));

	public static readonly DependencyProperty HorizontalAlignmentProperty =
		FrameworkElement.HorizontalAlignmentProperty.AddOwner(typeof(DataGridCheckBoxColumn),
															  new PropertyMetadata(HorizontalAlignment.Center));

	public static readonly DependencyProperty VerticalAlignmentProperty =
		FrameworkElement.VerticalAlignmentProperty.AddOwner(typeof(DataGridCheckBoxColumn),
															new PropertyMetadata(VerticalAlignment.Center));

	/// <summary>
	/// One Binding object is reused in every cell's MultiBinding; for each checkbox its source is
	/// found by walking up to the nearest DataGrid.
	/// </summary>
	private Binding DataGridIsReadOnlyBinding = new()
	{
		RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
		{
			AncestorType = typeof(DataGrid)
		},
		Path = new PropertyPath(DataGrid.IsReadOnlyProperty)
	};

	public DataGridCheckBoxColumn()
	{
		// Header content alignment follows this column's HorizontalHeaderAlignment and
		// VerticalHeaderAlignment through bindings built by GetDefaultHeaderStyle.
		HeaderStyle = this.GetDefaultHeaderStyle();
	}

	protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
	{
		var checkbox = (CheckBox)base.GenerateElement(cell, dataItem);

		// The column itself is passed as the alignment source, so one setting on the column
		// applies to every generated checkbox.
		checkbox.SetBinding(HorizontalAlignmentProperty, this);
		checkbox.SetBinding(VerticalAlignmentProperty, this);
		// Binding goes through the setter below, so a plain Binding here updates its source as
		// soon as the box is toggled.
		checkbox.SetBinding(ToggleButton.IsCheckedProperty, Binding);

		var IsReadOnlyBinding = new Binding
		{
			Source = this,
			Path = new PropertyPath(IsReadOnlyProperty)
		};
		// values[0] is the column's IsReadOnly and values[1] is the grid's. The result is true
		// unless one of them is true; an unset value (grid not found yet) counts as false.
		var converter = new InlineMultiConverter
		{
			Convert = values =>
			{
				var isCellReadOnly = values[0] is true;
				var isDataGridReadOnly = values[1] is true;
				return !(isCellReadOnly || isDataGridReadOnly);
			}
		};
		var binding = new MultiBinding
		{
			Bindings = { IsReadOnlyBinding, DataGridIsReadOnlyBinding },
			Converter = converter
		};
		// With hit testing off, clicks pass through the checkbox, so a read-only column or grid
		// shows the value but cannot toggle it.
		checkbox.SetBinding(UIElement.IsHitTestVisibleProperty, binding);

		return checkbox;
	}

	protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
	{
		// Returns the element already in the cell, which is the checkbox from GenerateElement, so
		// editing reuses it.
		return (FrameworkElement)cell.Content;
	}

	public override BindingBase Binding
	{
		get => base.Binding;
		set
		{
			// Only a plain Binding is changed; a MultiBinding or PriorityBinding is stored as
			// given.
			if (value is Binding b)
			{
				b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			}
			base.Binding = value;
		}
	}
	public HorizontalAlignment HorizontalHeaderAlignment
	{
		get => (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty);
		set => SetValue(HorizontalHeaderAlignmentProperty, value);
	}

	public VerticalAlignment VerticalHeaderAlignment
	{
		get => (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty);
		set => SetValue(VerticalHeaderAlignmentProperty, value);
	}

	public HorizontalAlignment HorizontalAlignment
	{
		get => (HorizontalAlignment)GetValue(HorizontalAlignmentProperty);
		set => SetValue(HorizontalAlignmentProperty, value);
	}

	public VerticalAlignment VerticalAlignment
	{
		get => (VerticalAlignment)GetValue(VerticalAlignmentProperty);
		set => SetValue(VerticalAlignmentProperty, value);
	}
}
