/*
 * Shows a square's area as a formula string of the side squared, with the computed value. Side is
 * coerced so only positive doubles are kept, and each change raises PropertyChanged for Result and
 * FormatString.
 */
using BriroZo.Core;
using System;
using System.Windows;

namespace BriroZo.Wpf.Controls {

	public class FormulaViewSquareArea :
	FormulaView {

		private string _sideLabel = "side";
		private string _sideColor = "blue";

		public FormulaViewSquareArea() {
			ResultLabel = "Area";
		}

		public double? Side {
			get => (double?)GetValue(SideProperty);
			set => SetValue(SideProperty, value);
		}
		public readonly static DependencyProperty SideProperty = DependencyProperty.Register(
			nameof(Side),
			typeof(double?),
			typeof(FormulaViewSquareArea),
			new FrameworkPropertyMetadata(
				null,
				SideChanged,
				CoerceSide
			)
		);
		/// <summary>
		/// Non-positive, NaN and null inputs are stored as null, so Result is null and the side
		/// label shows.
		/// </summary>
		private static object CoerceSide(DependencyObject sender, object value) {
			if(value is double side && side > 0)
				return side;
			return null;
		}
		private static void SideChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			if(sender is FormulaViewSquareArea formula)
				formula.OnPropertyChanged(nameof(Result), nameof(FormatString));
		}

		public override double? Result {
			get {
				if(Side is not double side) return null;
				// A side of 5 gives 25.
				return Math.Pow(side, 2);
			}
		}

		public string SideLabel {
			get => _sideLabel;
			set => SetProperty(ref _sideLabel, value, nameof(SideLabel), nameof(FormatString));
		}

		public string SideColor {
			get => _sideColor;
			set => SetProperty(ref _sideColor, value, nameof(SideColor), nameof(FormatString));
		}

		public override string FormatString {
			get {

				// The side shows its number with units or SideLabel, and the result falls back to
				// ResultLabel whenever Side is unset.
				LaTeXBuilder side = Side is double s ? new LaTeXBuilder("").AddNumber(s, NumberFormat).AddUnits(Unit) : new LaTeXBuilder(SideLabel);
				LaTeXBuilder result = Result is double r ? new LaTeXBuilder("").AddNumber(r, NumberFormat).AddUnits(Unit, 2) : new LaTeXBuilder(ResultLabel);

				side.WrapInColor(SideColor);
				result.WrapInColor(ResultColor);

				return new LaTeXBuilder()
					.Add(side).AddExponent(2)
					.Add("=", result)
				.ToString();

			}
		}

	}

}
