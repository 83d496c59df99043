/*
 * Shows each cell's bound value through a ContentPresenter, so the value is drawn by whatever
 * template matches its type, with header and cell alignment settable on the column. Setting
 * Binding also fills an empty header from the last segment of the binding path. The same
 * presenter-based element serves for both display and editing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

// ReSharper disable once CheckNamespace
namespace BriroZo.Wpf.Controls;

public class DataGridContentPresenterColumn : DataGridBoundColumn
{
	public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
		DataGridColumnHelper.HorizontalHeaderAlignmentProperty.AddOwner(typeof(DataGridContentPresenterColumn));

	public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
		DataGridColumnHelper.VerticalHeaderAlignmentProperty.AddOwner(typeof(DataGridContentPresenterColumn));
	/// <summary>
	/// Cells stretch horizontally by default, while header alignment keeps the helper's Left and
	/// Center defaults.
	/// </summary>
	public static readonly DependencyProperty HorizontalAlignmentProperty =
		FrameworkElement.HorizontalAlignmentProperty
						.AddOwner(typeof(DataGridContentPresenterColumn),
								  new PropertyMetadata(HorizontalAlignment.Stretch));
	public static readonly DependencyProperty VerticalAlignmentProperty =
		FrameworkElement.VerticalAlignmentProperty.AddOwner(typeof(DataGridContentPresenterColumn),
															new PropertyMetadata(VerticalAlignment.Center));

	public DataGridContentPresenterColumn()
	{
		HeaderStyle = this.GetDefaultHeaderStyle();
	}

	protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
	{
		var contentPresenter = new ContentPresenter();
		contentPresenter.SetBinding(HorizontalAlignmentProperty, this);
		contentPresenter.SetBinding(VerticalAlignmentProperty, this);

		// Binding is checked only when a cell is generated, so a column without one fails when its
		// first row is shown, not when it is declared.
		if (Binding == null)
		{
			throw new InvalidOperationException(
				$"You must set the {nameof(Binding)} property on the {nameof(DataGridContentPresenterColumn)}");
		}
		contentPresenter.SetBinding(ContentPresenter.ContentProperty, Binding);

		return contentPresenter;
	}

	protected override FrameworkElement GenerateEditingElement(DataGridCell cell,
															   object dataItem)
	{
		// Editing builds another presenter just like the display one; the column supplies no
		// separate editor.
		return this.GenerateElement(cell, dataItem);
	}

	public override BindingBase Binding
	{
		get => base.Binding;
		set
		{
			base.Binding = value;
			// Runs after the base setter so InitHeader reads the new binding; a Header set earlier
			// is left alone.
			this.InitHeader();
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
