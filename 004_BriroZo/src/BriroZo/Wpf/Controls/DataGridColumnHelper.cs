using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

// ReSharper disable once CheckNamespace
namespace BriroZo.Wpf.Controls;

/// <summary>
/// Attached header alignment properties that the columns take over with AddOwner, plus the
/// extensions that build header style and header text.
/// </summary>
public static class DataGridColumnHelper
{
	/// <summary>
	/// Left is the default unless an owner overrides it; the checkbox column uses Center.
	/// </summary>
	public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
		DependencyProperty.RegisterAttached(
			"HorizontalHeaderAlignment",
			typeof(HorizontalAlignment),
			typeof(DataGridColumnHelper),
			new PropertyMetadata(HorizontalAlignment.Left));
	public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
		DependencyProperty.RegisterAttached(
			"VerticalHeaderAlignment",
			typeof(VerticalAlignment),
			typeof(DataGridColumnHelper),
			new PropertyMetadata(VerticalAlignment.Center));

	/// <summary>
	/// 
	/// <code>
	/// &lt;Style TargetType=&quot;DataGridBoundColumn&quot;>
	///		&lt;Setter Property=&quot;HeaderStyle&quot;>
	///			&lt;Setter.Value>
	///				&lt;Style TargetType=&quot;{x:Type DataGridColumnHeader}&quot;>
	///					&lt;Setter Property=&quot;HorizontalContentAlignment&quot;
	///							Value=&quot;{Binding HorizontalHeaderAlignment,
	///											RelativeSource={RelativeSource AncestorType=DataGridBoundColumn}}&quot; />
	///					&lt;Setter Property=&quot;VerticalContentAlignment&quot;
	///							Value=&quot;{Binding VerticalHeaderAlignment,
	///											RelativeSource={RelativeSource AncestorType=DataGridBoundColumn}}&quot; />
	///				&lt;/Style>
	///			&lt;/Setter.Value>
	///		&lt;/Setter>
	///	&lt;/Style>
	/// </code>
	/// </summary>
	public static Style GetDefaultHeaderStyle(this DataGridColumn source)
	{
		if (source == null) { throw new ArgumentNullException(nameof(source)); }

		// The column is the Source because a DataGridColumn is not in the visual tree. The
		// ancestor lookup sketched above cannot reach it from the header.
		var horizontalHeaderAlignmentBinding = new Binding
		{
			Source = source,
			Path = new PropertyPath(HorizontalHeaderAlignmentProperty)
		};
		var verticalHeaderAlignmentBinding = new Binding
		{
			Source = source,
			Path = new PropertyPath(VerticalHeaderAlignmentProperty)
		};

		// There is no TargetType because it is applied as HeaderStyle to a DataGridColumnHeader.
		// Each column needs its own instance, since the bindings carry that column as source.
		var defaultHeaderStyle = new Style();
		defaultHeaderStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty,
												  horizontalHeaderAlignmentBinding));
		defaultHeaderStyle.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty,
												  verticalHeaderAlignmentBinding));
		return defaultHeaderStyle;
	}

	/// <summary>
	/// Fills the header only while it is null and the binding is a plain Binding with a Path. It
	/// uses the last path segment, so "Order.Customer.Name" becomes "Name". A Header set before Binding is kept.
	/// </summary>
	public static void InitHeader(this DataGridBoundColumn source)
	{
		var binding = source.Binding as Binding;
		if (source.Header == null && binding?.Path is not null)
		{
			source.Header = binding.Path.Path.Split('.').Last();
		}
	}

	public static HorizontalAlignment GetHorizontalHeaderAlignment(DependencyObject obj)
	{
		return (HorizontalAlignment)obj.GetValue(HorizontalHeaderAlignmentProperty);
	}

	public static void SetHorizontalHeaderAlignment(DependencyObject obj, HorizontalAlignment value)
	{
		obj.SetValue(HorizontalHeaderAlignmentProperty, value);
	}

	public static VerticalAlignment GetVerticalHeaderAlignment(DependencyObject obj)
	{
		return (VerticalAlignment)obj.GetValue(VerticalHeaderAlignmentProperty);
	}

	public static void SetVerticalHeaderAlignment(DependencyObject obj, VerticalAlignment value)
	{
		obj.SetValue(VerticalHeaderAlignmentProperty, value);
	}
}
