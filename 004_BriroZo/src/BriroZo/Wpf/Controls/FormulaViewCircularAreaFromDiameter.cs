/*
 * Shows the area of a circle from its diameter as a formula string, together with the computed
 * result. Diameter is a coerced dependency property, and each change raises PropertyChanged for
 * Result and FormatString. Both are recomputed on every read rather than stored.
 */
using System;
using System.Windows;
using BriroZo.Core;

namespace BriroZo.Wpf.Controls {

	public class FormulaViewCircularAreaFromDiameter :
	FormulaView {

		private string _diameterLabel = "diameter";
		private string _diameterColor = "blue";

		public FormulaViewCircularAreaFromDiameter() {
			ResultLabel = "Area";
		}

		public double? Diameter {
			get => (double?) GetValue(DiameterProperty);
			set => SetValue(DiameterProperty, value);
		}
		public readonly static DependencyProperty DiameterProperty = DependencyProperty.Register(
			nameof(Diameter),
			typeof(double?),
			typeof(FormulaViewCircularAreaFromDiameter),
			new FrameworkPropertyMetadata(
				null,
				DiameterChanged,
				CoerceDiameter
			)
		);
		/// <summary>
		/// Anything but a positive double, including zero, negative values, NaN and null, becomes
		/// null, which Result and FormatString treat as no diameter.
		/// </summary>
		private static object CoerceDiameter(DependencyObject sender, object value) {
			if(value is double diameter && diameter > 0)
				return diameter;
			return null;
		}
		private static void DiameterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			if(sender is FormulaViewCircularAreaFromDiameter formula)
				formula.OnPropertyChanged(nameof(Result), nameof(FormatString));
		}

		public string DiameterLabel {
			get => _diameterLabel;
			set => SetProperty(ref _diameterLabel, value, nameof(DiameterLabel), nameof(FormatString));
		}

		public string DiameterColor {
			get => _diameterColor;
			set => SetProperty(ref _diameterColor, value, nameof(DiameterColor), nameof(FormatString));
		}

		public override double? Result {
			get {
				if(Diameter is not double diameter) return null;
				// Halves the diameter before squaring: a diameter of 4 gives π·2² ≈ 12.566.
				return Math.PI * Math.Pow(diameter / 2, 2);
			}
		}

		public override string FormatString {
			get {

				// Each slot shows the number with units when known, otherwise its label text such
				// as "diameter" or the result label; the result passes 2 to AddUnits.
				LaTeXBuilder diameter = Diameter is double d ? new LaTeXBuilder("").AddNumber(d, NumberFormat).AddUnits(Unit) : new LaTeXBuilder(DiameterLabel);
				LaTeXBuilder result = Result is double r ? new LaTeXBuilder("").AddNumber(r, NumberFormat).AddUnits(Unit, 2) : new LaTeXBuilder(ResultLabel);

				diameter.WrapInColor(DiameterColor);
				result.WrapInColor(ResultColor);

				return new LaTeXBuilder()
					.AddPi().AddDot().OpenParens().AddFraction(diameter, 2).CloseParens().AddExponent(2)
					.Add("=", result)
				.ToString();

			}
		}

	}

}
