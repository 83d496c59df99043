using System.Windows.Controls;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Lets you bind a Visibility property to a String.
/// </summary>
public class TextToVisibilityBinding : SelfBinding {
	/// <summary>
	/// Initializes an instance of TextToVisibilityBinding.
	/// </summary>
	public TextToVisibilityBinding() : base(TextBlock.TextProperty) {
		// Set through base so the typed Converter accessor below finds this converter type.
		base.Converter = new StringToVisibilityConverter();
	}

	public bool UseHidden { get => Converter.UseHidden; set => Converter.UseHidden = value; }

	/// <summary>
	/// Replacing base.Converter with another type makes UseHidden and ComparisonMode throw on this
	/// cast.
	/// </summary>
	private new StringToVisibilityConverter Converter => (StringToVisibilityConverter) base.Converter;
	public StringComparisonMode ComparisonMode { get => Converter.ComparisonMode; set => Converter.ComparisonMode = value; }
}
