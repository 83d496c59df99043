namespace TorraRa.Wpf.Converters;

/// <summary>
/// Converts a <see cref="Category"/> into a composite collection of its
/// subcategories and <see cref="Narrative"/> instances, for use as an ItemsSource.
/// </summary>
public class CategoryChildrenConverter : MarkupExtension,IValueConverter
{
	#region IValueConverter Members

	/// <summary>
	/// Subcategories come before narratives in the result. The value must be a non-null Category,
	/// or this throws.
	/// </summary>
	public object Convert(object value,Type targetType,object? parameter,CultureInfo culture)
	{
		var category=(Category)value;
		var composite=new CompositeCollection().AddCollections(category.Subcategories,category.Narratives);
		return composite;
	}

	public object? ConvertBack(object value,Type targetType,object? parameter,CultureInfo culture) => throw new NotSupportedException();

	/// <summary>
	/// Returns itself so it can be used inline in XAML as a markup extension.
	/// </summary>
	public override object ProvideValue(IServiceProvider serviceProvider) => this;
	
	#endregion
}
