using System.Diagnostics;

namespace BriroZo.Core;

/// <summary>
/// A builder for constructing LaTeX strings.
/// </summary>
public sealed class LaTeXBuilder
{
    /// <summary>
    /// Holds all the text built so far. Every call appends to this one string or rewraps it, so the
    /// order of calls is the order in the output.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string ch;

    /// <summary>
    /// The default starts the builder empty. Pass text to continue from an existing fragment.
    /// </summary>
    public LaTeXBuilder(string value = "") =>
        ch = value;

    /// <summary>
    /// Adds the given <paramref name="number"/> to the builder, writing it with the given <paramref name="format"/>.
    /// </summary>
    /// <param name="number">A number to write.</param>
    /// <param name="format">The number format string to be used when writing the number.</param>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder AddNumber(double number, string format)
    {
        // ToString(format) uses the current culture, so the decimal separator can differ between
        // machines. For example, 1.5 with "0.0" can produce "1,5".
        ch += number.ToString(format);
        return this;
    }

    /// <summary>
    /// Writes <paramref name="units"/> as-is to the target. If the <paramref name="exponent"/> is specified, the exponent will
    /// be raised after <paramref name="units"/>, allowing easy are writing units like <c>10 \,\mathrm s^{-1} \cdot \K^{-1}</c>.
    /// </summary>
    /// <param name="units">The units to write, as written.</param>
    /// <param name="exponent">An optional exponent.</param>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder AddUnits(string units, int? exponent = null)
    {
        // The leading "\," adds a thin space between the number and the units. The units text goes
        // inside \mathrm{} as given, so any braces in it must be balanced.
        ch += $" \\,\\mathrm{{{units}}}";
        if (exponent is not null)
        {
            // The exponent goes after the closing brace of \mathrm. For example, AddUnits("s", 2)
            // produces " \,\mathrm{s}^{2}".
            AddExponent(exponent!);
        }
        return this;
    }

    /// <summary>
    /// Writes the specified <paramref name="exponent"/> to the target.
    /// </summary>
    /// <param name="exponent">An exponent. Will be written using <see cref="object.ToString"/>.</param>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder AddExponent(object exponent)
    {
        // The exponent is wrapped in braces. For example, AddExponent(2) appends "^{2}".
        ch += $"^{{{exponent}}}";
        return this;
    }

    /// <summary>
    /// Writes an opening parenthesis to the target.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder OpenParens()
    {
        // This must be paired with CloseParens in the same expression, or the result has an
        // unmatched \left.
        ch += " \\left(";
        return this;
    }

    /// <summary>
    /// Writes a closing parenthesis to the target.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder CloseParens()
    {
        ch += " \\right)";
        return this;
    }

    /// <summary>
    /// Wraps an existing string in a pair of parenthesis.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder WrapInParens()
    {
        // This wraps everything built so far, not just the last addition. For example, "x" becomes
        // " \left(x \right)".
        ch = $" \\left({ch} \\right)";
        return this;
    }

    /// <summary>
    /// Writes the color start tag via <c>\color{<paramref name="color"/>} {</c>.
    /// </summary>
    /// <param name="color">The color to format as.</param>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder StartColor(string color)
    {
        // This opens a brace group that only EndColor closes, so every StartColor needs a matching
        // EndColor.
        ch += $"\\color{{{color}}}{{";
        return this;
    }

    /// <summary>
    /// Writes a closing brace to seal off the previous color declaration.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder EndColor()
    {
        ch += "}";
        return this;
    }

    /// <summary>
    /// Wraps an existing string in a color tag using <c>\color{<paramref name="color"/>} {theString}</c>.
    /// </summary>
    /// <param name="color">The color to format as.</param>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder WrapInColor(string color)
    {
        // The color applies to all text written so far. Text added later stays outside the group.
        ch = $"\\color{{{color}}}{{{ch}}}";
        return this;
    }

    /// <summary>
    /// Writes a complete LaTeX fraction using <paramref name="numerator"/> and <paramref name="denominator"/>
    /// using <c>\frac{numerator}{denominator}</c>.
    /// </summary>
    /// <param name="numerator">The numerator of the fraction. Will be written using <see cref="object.ToString"/>.</param>
    /// <param name="denominator">The denominator of the fraction. Will be written using <see cref="object.ToString"/>.</param>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder AddFraction(object numerator, object denominator)
    {
        ch += $"\\frac{{{numerator}}}{{{denominator}}}";
        return this;
    }

    /// <summary>
    /// Writes a <c>\frac{</c>, which begins the numerator of a fraction. The input
    /// numerator should be incomplete and given using a subsequent call, e.g. <see cref="Add"/>.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder StartNumerator()
    {
        // Call StartNumerator, add the numerator, call StartDenominator, add the denominator, then
        // call StopFraction. With "a" and "b" this produces "\frac{a}{b}".
        ch += @"\frac{";
        return this;
    }

    /// <summary>
    /// Writes a <c>}{</c>, which ends an unfinished numerator and begins the denominator. The input
    /// denominator should be incomplete and given using a subsequent call, e.g. <see cref="Add"/>.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder StartDenominator()
    {
        // Only valid after StartNumerator. Otherwise the braces in the output do not balance.
        ch += "}{";
        return this;
    }

    /// <summary>
    /// Writes a <c>}</c>, which signals the end of the denominator and the end of the fraction.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder StopFraction()
    {
        // Closes the denominator group opened by StartDenominator.
        ch += "}";
        return this;
    }

    /// <summary>
    /// Writes the character, <c>π</c>, to the target using LaTeX specific characters.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder AddPi()
    {
        // The trailing space keeps the command name from running into a following letter, so the
        // output reads "\pi r" rather than "\pir".
        ch += @"\pi ";
        return this;
    }

    /// <summary>
    /// Writes the character, <c>⋅</c> (a dot), to the target using LaTeX specific characters.
    /// </summary>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder AddDot()
    {
        // The trailing space separates the command from the next token, in the same way as AddPi.
        ch += @"\cdot ";
        return this;
    }

    /// <summary>
    /// Writes <paramref name="rawValues"/> to the target using <see cref="object.ToString"/>.
    /// </summary>
    /// <param name="rawValues">Values to write to the target.</param>
    /// <returns>The same <see cref="LaTeXBuilder"/> instance.</returns>
    public LaTeXBuilder Add(params object[] rawValues)
    {
        // A null element throws a NullReferenceException at rv.ToString(). Text added before that
        // element stays in the builder.
        foreach (object rv in rawValues)
            ch += rv.ToString();
        return this;
    }

    /// <summary>
    /// Returns the accumulated text. The builder stays usable for further calls.
    /// </summary>
    public override string ToString() => ch;
}
