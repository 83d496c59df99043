/*
 * Shows a rectangle's area as a formula string of side A times side B, with the computed result.
 * Both sides are dependency properties coerced to positive values or null, and they share one
 * change callback that raises PropertyChanged for Result and FormatString. The label and colour
 * setters raise FormatString changes too, so a bound display refreshes whenever any input changes.
 */
using BriroZo.Core;
using System.Windows;

namespace BriroZo.Wpf.Controls {
	public class FormulaViewRectangleArea :
	FormulaView {

		/// <summary>
		/// Label text shown in place of a side whose value is unset; the colours wrap either the
		/// number or this label.
		/// </summary>
		private string _sideALabel = "length";
		private string _sideAColor = "blue";

		private string _sideBLabel = "width";
		private string _sideBColor = "magenta";

		public FormulaViewRectangleArea() {
			ResultLabel = "Area";
		}

		public double? SideA {
			get => (double?) GetValue(SideAProperty);
			set => SetValue(SideAProperty, value);
		}
		public double? SideB {
			get => (double?) GetValue(SideBProperty);
			set => SetValue(SideBProperty, value);
		}
		public readonly static DependencyProperty SideAProperty = DependencyProperty.Register(
			nameof(SideA),
			typeof(double?),
			typeof(FormulaViewRectangleArea),
			new FrameworkPropertyMetadata(
				null,
				SideChanged,
				CoerceSide
			)
		);
		public readonly static DependencyProperty SideBProperty = DependencyProperty.Register(
			nameof(SideB),
			typeof(double?),
			typeof(FormulaViewRectangleArea),
			new FrameworkPropertyMetadata(
				null,
				SideChanged,
				CoerceSide
			)
		);
		/// <summary>
		/// Zero, negative, NaN and null all become null, leaving that side unset.
		/// </summary>
		private static object CoerceSide(DependencyObject sender, object value) {
			if(value is double side && side > 0)
				return side;
			return null;
		}
		private static void SideChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			if(sender is FormulaViewRectangleArea formula)
				formula.OnPropertyChanged(nameof(Result), nameof(FormatString));
		}

		public string SideALabel {
			get => _sideALabel;
			set => SetProperty(ref _sideALabel, value, nameof(SideALabel), nameof(FormatString));
		}

		public string SideAColor {
			get => _sideAColor;
			set => SetProperty(ref _sideAColor, value, nameof(SideAColor), nameof(FormatString));
		}

		public string SideBLabel {
			get => _sideBLabel;
			set => SetProperty(ref _sideBLabel, value, nameof(SideBLabel), nameof(FormatString));
		}

		public string SideBColor {
			get => _sideBColor;
			set => SetProperty(ref _sideBColor, value, nameof(SideBColor), nameof(FormatString));
		}

		public override double? Result {
			get {
				// Null unless both sides are set; sides of 3 and 4 give 12.
				if(SideA is not double sideA || SideB is not double sideB) return null;
				return sideA * sideB;
			}
		}

		public override string FormatString {
			get {

				LaTeXBuilder sideA = SideA is double a ? new LaTeXBuilder("").AddNumber(a, NumberFormat).AddUnits(Unit) : new LaTeXBuilder(SideALabel);
				LaTeXBuilder sideB = SideB is double b ? new LaTeXBuilder("").AddNumber(b, NumberFormat).AddUnits(Unit) : new LaTeXBuilder(SideBLabel);
				LaTeXBuilder result = Result is double r ? new LaTeXBuilder("").AddNumber(r, NumberFormat).AddUnits(Unit, 2) : new LaTeXBuilder(ResultLabel);

				sideA.WrapInColor(SideAColor);
				sideB.WrapInColor(SideBColor);
				result.WrapInColor(ResultColor);

				// When either side is unset, its label appears, and the result slot shows the
				// result label because Result is null too.
				return new LaTeXBuilder()
					.Add(sideA).AddDot().Add(sideB).Add(" = ", result)
				.ToString();

			}
		}

	}

}
