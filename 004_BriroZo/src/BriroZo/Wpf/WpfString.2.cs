/*
 * A string with a type tag that raises change notifications, but only when Value or StringType
 * actually changes. It enumerates as a single item, itself, so it can be used where a one-element
 * collection is expected.
 */
using BriroZo.Core;
using System.Collections;

namespace BriroZo.Wpf;

#nullable enable

public class
WpfString
:
ObservableObject
,
IEnumerable
{
	private string
	_value;

	private WpfStringType
	_stringType	=	WpfStringType.Default;


	public
	WpfString(string text, WpfStringType stringType = WpfStringType.Default)
	{
		this.Value		= text;
		this.StringType	= stringType;
	}


	public string
	Value
	{
		get => _value;

		set
		{
			// Setting an equal string returns early, so no PropertyChanged is raised.
			if (value == _value) return;

			_value = value;
			NotifyPropertyChanged(nameof(Value));
		}
	}

	public WpfStringType
	StringType
	{
		get => _stringType;

		set
		{
			if (value == _stringType) return;

			_stringType = value;
			NotifyPropertyChanged(nameof(StringType));
		}
	}


	public override string
	ToString()
	=>
	_value;


	/// <summary>
	/// Yields this instance once; the characters of the string are not enumerated.
	/// </summary>
	public IEnumerator
	GetEnumerator()
	{
		yield return this;
	}
}
