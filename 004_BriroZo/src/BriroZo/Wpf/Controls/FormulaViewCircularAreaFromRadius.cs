/*
 * Shows the area of a circle from its radius as a formula string with the computed result. Radius
 * is coerced so only positive values count, and its change callback raises PropertyChanged for the
 * derived Result and FormatString.
 */
using System;
using System.Windows;
using BriroZo.Core;

namespace BriroZo.Wpf.Controls {

	public class FormulaViewCircularAreaFromRadius :
	FormulaView {

		private string _radiusLabel = "radius";
		private string _radiusColor = "blue";

		public FormulaViewCircularAreaFromRadius() {
			ResultLabel = "Area";
		}

		public double? Radius {
			get => (double?) GetValue(RadiusProperty);
			set => SetValue(RadiusProperty, value);
		}
		public readonly static DependencyProperty RadiusProperty = DependencyProperty.Register(
			nameof(Radius),
			typeof(double?),
			typeof(FormulaViewCircularAreaFromRadius),
			new FrameworkPropertyMetadata(
				null,
				RadiusChanged,
				CoerceRadius
			)
		);
		/// <summary>
		/// Zero, negative, NaN or null values are stored as null, so the view then shows
		/// RadiusLabel and no result.
		/// </summary>
		private static object CoerceRadius(DependencyObject sender, object value) {
			if(value is double radius && radius > 0)
				return radius;
			return null;
		}
		private static void RadiusChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			if(sender is FormulaViewCircularAreaFromRadius formula)
				formula.OnPropertyChanged(nameof(Result), nameof(FormatString));
		}

		public string RadiusLabel {
			get => _radiusLabel;
			set => SetProperty(ref _radiusLabel, value, nameof(RadiusLabel), nameof(FormatString));
		}

		public string RadiusColor {
			get => _radiusColor;
			set => SetProperty(ref _radiusColor, value, nameof(RadiusColor), nameof(FormatString));
		}
		public override double? Result {
			get {
				if(Radius is not double radius) return null;
				// A radius of 3 gives π·9 ≈ 28.274.
				return Math.PI * Math.Pow(radius, 2);
			}
		}
		public override string FormatString {
			get {

				// Each term is either the number with units or its label, and each is wrapped in
				// its own colour. The pieces are then joined as pi, dot, radius, exponent 2,
				// equals and result.
				LaTeXBuilder radius = Radius is double r ? new LaTeXBuilder("").AddNumber(r, NumberFormat).AddUnits(Unit) : new LaTeXBuilder(RadiusLabel);
				LaTeXBuilder result = Result is double v ? new LaTeXBuilder("").AddNumber(v, NumberFormat).AddUnits(Unit, 2) : new LaTeXBuilder(ResultLabel);

				radius.WrapInColor(RadiusColor);
				result.WrapInColor(ResultColor);

				return new LaTeXBuilder()
					.AddPi().AddDot().Add(radius).AddExponent(2)
					.Add("=", result)
				.ToString();

			}
		}

	}

}
