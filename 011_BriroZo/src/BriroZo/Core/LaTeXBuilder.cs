/*
 * Builds a LaTeX string step by step. Each method appends to, or wraps, one private string and
 * returns the same builder, so calls can be chained. Paired methods must be called in order to
 * balance the braces: StartNumerator, then StartDenominator, then StopFraction, and StartColor
 * before EndColor. The Wrap methods enclose everything built so far.
 */
namespace BriroZo.Core;

public sealed class LaTeXBuilder
{
    #region Constructors

    public LaTeXBuilder(string value = "")
    {
        // The given value seeds the text, and later calls append to it.
        str = value;
    }

    #endregion
    #region Public Modification Methods

    public LaTeXBuilder AddNumber(double number, string format)
    {
        // ToString with a format uses the current culture, so the decimal separator depends on the
        // machine settings.
        str += number.ToString(format);
        return this;
    }

    public LaTeXBuilder AddUnits(string units, int? exponent = null)
    {
        // Doubled braces are literal braces, and \, adds a thin space. For example, AddUnits("m",
        // 2) gives " \,\mathrm{m}^{2}".
        str += $" \\,\\mathrm{{{units}}}";
        if (exponent.HasValue)
        {
            AddExponent(exponent.Value);
        }
        return this;
    }

    public LaTeXBuilder AddExponent(object exponent)
    {
        // The exponent is wrapped in braces, so a negative or multi-digit exponent is raised whole.
        // For example, AddExponent(-1) appends "^{-1}".
        str += $"^{{{exponent}}}";
        return this;
    }

    public LaTeXBuilder OpenParens()
    {
        str += " \\left(";
        return this;
    }

    public LaTeXBuilder CloseParens()
    {
        str += " \\right)";
        return this;
    }

    public LaTeXBuilder WrapInParens()
    {
        // Adds a leading space. For example, "x" becomes " \left(x \right)".
        str = " " + @"\left(" + str + @" \right)";
        return this;
    }

    public LaTeXBuilder StartColor(string color)
    {
        // Leaves an open brace that EndColor closes.
        str = str + @"\color{" + color + @"}{";
        return this;
    }

    public LaTeXBuilder EndColor()
    {
        str += "}";
        return this;
    }

    public LaTeXBuilder WrapInColor(string color)
    {
        // For example, "x" wrapped with "red" gives "\color{red}{x}".
        str = @"\color{" + color + @"}{" + str + "}";
        return this;
    }

    public LaTeXBuilder AddFraction(object numerator, object denominator)
    {
        // For example, AddFraction(1, 2) appends "\frac{1}{2}".
        str = str + @"\frac{" + numerator + @"}{" + denominator + @"}";
        return this;
    }

    public LaTeXBuilder StartNumerator()
    {
        str += @"\frac{";
        return this;
    }

    public LaTeXBuilder StartDenominator()
    {
        str += @"}{";
        return this;
    }

    public LaTeXBuilder StopFraction()
    {
        str += "}";
        return this;
    }

    public LaTeXBuilder AddPi()
    {
        str += @"\pi ";
        return this;
    }

    public LaTeXBuilder AddDot()
    {
        str += @"\cdot ";
        return this;
    }

    public LaTeXBuilder Add(params object[] rawValues)
    {
        foreach (object value in rawValues)
        {
            // Each value is appended through ToString with no separator between values.
            str += value.ToString();
        }
        return this;
    }
    #endregion
    #region Formatting

    public override string ToString()
    {
        return str;
    }

    #endregion
    #region Data Members

    /// <summary>
    /// The only state is this string. Every method reads it or rebuilds it.
    /// </summary>
    private string str;

    #endregion
}
