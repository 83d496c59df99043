using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

/// <summary>
///   Represents an inline converter that can be used in XAML.
/// </summary>
public sealed class InlineConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    ///   Converts a given value. Data flows towards the View (UI).
    /// </summary>
    /// <remarks>
    ///   The sepcified <see cref="Convert" /> and <see cref="ConvertBack" /> handlers
    ///   should not both be set to <see langword="null" />.
    /// </remarks>
    public ConvertDelegate Convert { get; set; }

    /// <summary>
    ///   Converts a given value. Data flows towards the Model.
    /// </summary>
    /// <remarks>
    ///   The sepcified <see cref="Convert" /> and <see cref="ConvertBack" /> handlers
    ///   should not both be set to <see langword="null" />.
    /// </remarks>
    public ConvertBackDelegate ConvertBack { get; set; }

    #region IValueConverter Members

    /// <summary>
    /// DebuggerHidden keeps the debugger from stepping into this wrapper so it moves straight into
    /// the supplied delegate.
    /// </summary>
    [DebuggerHidden]
    object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // With only ConvertBack set, values pass to the view unchanged; an exception is thrown
        // only when neither handler is set.
        if (this.Convert == null)
        {
            if (this.ConvertBack == null)
                throw new NotInitializedException();
            return value;
        }

        return this.Convert(value);
    }

    [DebuggerHidden]
    object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Mirrors Convert: without a ConvertBack handler the value flows back unchanged, as long
        // as Convert is set.
        if (this.ConvertBack == null)
        {
            if (this.Convert == null)
                throw new NotInitializedException();
            return value;
        }

        return this.ConvertBack(value);
    }

    #endregion

    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    /// <summary>
    ///   Thrown when the converter hasn't been initialized properly, i.e. when the 'Convert' and
    ///   'ConvertBack' handlers have not been specified.
    /// </summary>
    public class NotInitializedException : InvalidOperationException
    {
        /// <summary>   Creates a new instnace of the NotInitializedException class. </summary>
        public NotInitializedException() : base("You must set either the Convert or the ConvertBack handlers.")
        {
        }
    }

    #region Nested type: ConvertBackDelegate

    ///<summary>
    /// Called when data is flowing towards the model.
    ///</summary>
    ///
    ///<param name="value">
    /// The value to be converted for the model. 
    ///</param>
    ///<returns>
    /// The converted value.
    ///</returns>
    public delegate object ConvertBackDelegate(object value);

    #endregion

    #region Nested type: ConvertDelegate

    ///<summary>
    /// Called when data is flowing towards the view (UI).
    ///</summary>
    ///
    ///<param name="value">
    /// The value to be converted for the UI. 
    ///</param>
    ///<returns>
    /// The converted value.
    ///</returns>
    public delegate object ConvertDelegate(object value);

    #endregion
}
