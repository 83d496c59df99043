/*
 * A header border that shows a title and an icon geometry and is its own data context. Its
 * vertical spacing depends on IsFirstSection: the XAML calls MarginConverter, which combines the
 * element's standard margin width with a top-less thickness for the first section or a 4-unit top
 * for the others.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using TorraRa.Wpf.Resources;

using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Converters;
using BriroZo.Wpf.Layout;

namespace TorraRa.Wpf.Controls;

public partial class SectionHeader : Border
{
	#region Dependency Properties

	public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(SectionHeader),
			new FrameworkPropertyMetadata(default));

	public static readonly DependencyProperty IconGeometryProperty = DependencyProperty.Register(nameof(IconGeometry), typeof(Geometry), typeof(SectionHeader),
			new FrameworkPropertyMetadata(default));

	/// <summary>
	/// Defaults to true, so a header gets no top spacing unless it is explicitly marked as not
	/// first.
	/// </summary>
	public static readonly DependencyProperty IsFirstSectionProperty = DependencyProperty.Register(nameof(IsFirstSection), typeof(bool), typeof(SectionHeader),
			new FrameworkPropertyMetadata(true));

	#endregion

	#region Constructors

	public SectionHeader()
	{
		InitializeComponent();
		// XAML bindings inside the control resolve against its own Title, IconGeometry and
		// IsFirstSection, not against any inherited data context.
		DataContext = this;
	}

	#endregion

	#region Properties

	public string? Title
	{
		get => (string)GetValue(TitleProperty);
		set => SetValue(TitleProperty, value);
	}

	public Geometry? IconGeometry
	{
		get => (Geometry)GetValue(IconGeometryProperty);
		set => SetValue(IconGeometryProperty, value);
	}

	public bool IsFirstSection
	{
		get => (bool)GetValue(IsFirstSectionProperty);
		set => SetValue(IsFirstSectionProperty, value);
	}

	// This method is called from XAML, make sure any refactoring is also reflected in the XAML
	// ReSharper disable once InconsistentNaming
	[InUse("MarginConverter", "Used in an inline converter")]
	private object MarginConverter(object value)
	{
		// The value passed in by the binding is ignored; the result comes only from this element's
		// standard width and IsFirstSection.
		var sectionMargin = StandardMargins.GetWidth(this);
		// For example, IsFirstSection false yields Thickness(0, 4, 0, 4): 4 above and 4 below, no
		// horizontal spacing.
		var margin = IsFirstSection
				? new Thickness(0, 0, 0, 4)
				: new Thickness(0, 4, 0, 4);

		return DoubleToThicknessConverter.Convert(
				sectionMargin,
				margin,
				1.0
		);
	}

	#endregion
}
