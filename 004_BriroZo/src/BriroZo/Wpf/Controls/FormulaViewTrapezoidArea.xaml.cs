/*
 * Computes the area of a trapezoid from two sides and a width, and renders the formula as LaTeX
 * text. The three inputs are dependency properties whose coercion turns anything but a positive
 * double into null. After a change, they raise PropertyChanged for Result and FormatString so that
 * views read both again. FormatString shows each known value with its unit in place of its label,
 * and wraps each term in its color.
 */
using System.Windows;

namespace BriroZo.Wpf.Controls;

public class FormulaViewTrapezoidArea : FormulaView
{
	/// <summary>
	/// Going through the setter also raises the FormatString notification.
	/// </summary>
	public FormulaViewTrapezoidArea() => ResultLabel = "Area";

	#region SideA

	public static readonly DependencyProperty SideAProperty =
		DependencyProperty.Register("SideA", typeof(double?), typeof(FormulaViewTrapezoidArea), new FrameworkPropertyMetadata(null,
			Side_Changed, Coerce_Side));

	public double? SideA
	{
		get => (double?)GetValue(SideAProperty);
		set => SetValue(SideAProperty, value);
	}

	#endregion

	#region SideB

	public static readonly DependencyProperty SideBProperty =
		DependencyProperty.Register("SideB", typeof(double?), typeof(FormulaViewTrapezoidArea), new FrameworkPropertyMetadata(null,
			Side_Changed, Coerce_Side));

	public double? SideB
	{
		get => (double?)GetValue(SideBProperty);
		set => SetValue(SideBProperty, value);
	}

	#endregion

	#region SideC

	public static readonly DependencyProperty SideCProperty =
		DependencyProperty.Register("SideC", typeof(double?), typeof(FormulaViewTrapezoidArea), new FrameworkPropertyMetadata(null,
			Side_Changed, Coerce_Side));

	public double? SideC
	{
		get => (double?)GetValue(SideCProperty);
		set => SetValue(SideCProperty, value);
	}

	/// <summary>
	/// Shared by all three sides: null, zero, negative and NaN values all become null, because d
	/// &gt; 0 is false for them. For example, -3 is stored as null, so Result stays null.
	/// </summary>
	private static object Coerce_Side(DependencyObject sender, object value) =>
		value is double d && d > 0 ? d : null;

	/// <summary>
	/// Result and FormatString are plain computed properties, not dependency properties, so
	/// bindings only learn of a side change through these notifications.
	/// </summary>
	private static void Side_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
	{
		(sender as FormulaViewTrapezoidArea)?.OnPropertyChanged(nameof(Result), nameof(FormatString));
	}

	#endregion

	private string _sideALabel = "lengthA";
	public string SideALabel
	{
		get => _sideALabel;
		set => SetProperty(ref _sideALabel, value, nameof(SideALabel), nameof(FormatString));
	}

	private string _sideAColor = "blue";

	public string SideAColor
	{
		get => _sideAColor;
		set => SetProperty(ref _sideAColor, value, nameof(SideAColor), nameof(FormatString));
	}

	private string _sideBLabel = "lengthB";
	public string SideBLabel
	{
		get => _sideBLabel;
		set => SetProperty(ref _sideBLabel, value, nameof(SideBLabel), nameof(FormatString));
	}

	private string _sideBColor = "magenta";
	public string SideBColor
	{
		get => _sideBColor;
		set => SetProperty(ref _sideBColor, value, nameof(SideBColor), nameof(FormatString));
	}

	private string _sideCLabel = "width";
	public string SideCLabel
	{
		get => _sideCLabel;
		set => SetProperty(ref _sideCLabel, value, nameof(SideCLabel), nameof(FormatString));
	}

	private string _sideCColor = "red";
	public string SideCColor
	{
		get => _sideCColor;
		set => SetProperty(ref _sideCColor, value, nameof(SideCColor), nameof(FormatString));
	}

	/// <summary>
	/// Needs all three sides; otherwise null. For example, a = 3, b = 5, c = 4 gives ((3 + 5) / 2)
	/// * 4 = 16.
	/// </summary>
	public override double? Result =>
		(SideA is double a && SideB is double b && SideC is double c)
		? ((a + b) / 2) * c : null;

	public override string FormatString
	{
		get
		{
			LaTeXBuilder sideAElement = (SideA is double a) ?
				new LaTeXBuilder("")
					.AddNumber(a, NumberFormat)
					.AddUnits(Unit)
				: new LaTeXBuilder(SideALabel);
			LaTeXBuilder sideBElement = (SideB is double b) ?
				new LaTeXBuilder("")
					.AddNumber(b, NumberFormat)
					.AddUnits(Unit)
				: new LaTeXBuilder(SideBLabel);
			LaTeXBuilder sideCElement = (SideC is double c) ?
				new LaTeXBuilder("")
					.AddNumber(c, NumberFormat)
					.AddUnits(Unit)
				: new LaTeXBuilder(SideCLabel);
			// Result is read here again, so the displayed number is only there once all three
			// sides are set; otherwise the ResultLabel text is shown.
			LaTeXBuilder resultElement = (Result is double r) ?
				new LaTeXBuilder("")
					.AddNumber(r, NumberFormat)
					.AddUnits(Unit, 2)
				: new LaTeXBuilder(ResultLabel);

			// Coloring comes after each element is built, so a number and a label are wrapped
			// alike.
			sideAElement.WrapInColor(SideAColor);
			sideBElement.WrapInColor(SideBColor);
			sideCElement.WrapInColor(SideCColor);
			resultElement.WrapInColor(ResultColor);

			// The builder call sequence places A + B above 2, then a dot, then C = result, taking
			// the elements built above.
			return new LaTeXBuilder("")
				.StartNumerator().Add(sideAElement, "+", sideBElement)
				.StartDenominator().Add(2).StopFraction().AddDot()
				.Add(sideCElement, "=", resultElement).ToString();
		}
	}
}
