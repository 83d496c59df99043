/*
 * A XAML markup extension that returns a new WpfString built from Value and Type each time
 * ProvideValue is called. If Type is never set, the enum's default value is used.
 */
using System.Windows.Markup;

namespace BriroZo.Wpf;

#nullable enable

public class
WpfStringExtension
:
MarkupExtension
{
	public	string
	Value
	{
		get ;
		set;
	}

	public	WpfStringType
	Type
	{
		get ;
		set;
	}


	public
	WpfStringExtension()
	{
	}

	public
	WpfStringExtension(string value)
	{
		this.Value = value;
	}


	public override object
	ProvideValue(IServiceProvider serviceProvider)
	=>
	new WpfString(Value, Type);
}
