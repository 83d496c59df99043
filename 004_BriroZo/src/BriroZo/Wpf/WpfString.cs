/*
 * Holds a string and a WpfStringType as an observable object that raises change notifications only
 * when a value really changes. XAML can create one through the WpfStringExtension markup
 * extension. Enumerating it yields the object itself once, so it can be given to anything that
 * expects a collection.
 */
using System.Collections;
using System.Windows.Markup;
using BriroZo.Core;

namespace BriroZo.Wpf;

public class WpfString : ObservableObject, IEnumerable
{
    private string _value;
    private WpfStringType _stringType;

    public WpfString(string text, WpfStringType stringType = WpfStringType.Default)
    {
        Value = text;
        StringType = stringType;
    }

    public string Value
    {
        get => _value;
        set
        {
            if (value == _value) return;
            _value = value;
            NotifyPropertyChanged();
        }
    }

    public WpfStringType StringType
    {
        get => _stringType;
        set
        {
            if (value == _stringType) return;
            _stringType = value;
            NotifyPropertyChanged();
        }
    }

    public override string ToString()
    {
        return _value;
    }

    public IEnumerator GetEnumerator()
    {
        // A one-element sequence: the only iteration returns this instance.
        yield return this;
    }
}

public class WpfStringExtension : MarkupExtension
{
    public string Value { get; set; }
    public WpfStringType Type { get; set; }

    public WpfStringExtension() {}
    public WpfStringExtension(string value) { Value = value; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // Each ProvideValue call builds a new instance from the current Value and Type.
        return new WpfString(Value, Type);
    }
}
