/*
 * Shows the area of a racetrack shape, a circle on the short side plus a rectangle for the
 * straight middle, as a formula string with its computed value. ShortSide and LongSide are
 * separate dependency properties sharing one coercion and one change callback, so setting either
 * refreshes Result and FormatString. Labels and colours are plain fields whose setters also raise
 * a FormatString change.
 */
using BriroZo.Core;
using System;
using System.Windows;

namespace BriroZo.Wpf.Controls {

	public class FormulaViewRacetrackArea :
	FormulaView {

		private string _shortSideLabel = "short";
		private string _shortSideColor = "blue";

		private string _longSideLabel = "long";
		private string _longSideColor = "magenta";

		public FormulaViewRacetrackArea() {
			ResultLabel = "Area";
		}

		public double? ShortSide {
			get => (double?) GetValue(ShortSideProperty);
			set => SetValue(ShortSideProperty, value);
		}
		public double? LongSide {
			get => (double?) GetValue(LongSideProperty);
			set => SetValue(LongSideProperty, value);
		}
		public readonly static DependencyProperty ShortSideProperty = DependencyProperty.Register(
			nameof(ShortSide),
			typeof(double?),
			typeof(FormulaViewRacetrackArea),
			new FrameworkPropertyMetadata(
				null,
				SideChanged,
				CoerceSide
			)
		);
		public readonly static DependencyProperty LongSideProperty = DependencyProperty.Register(
			nameof(LongSide),
			typeof(double?),
			typeof(FormulaViewRacetrackArea),
			new FrameworkPropertyMetadata(
				null,
				SideChanged,
				CoerceSide
			)
		);
		/// <summary>
		/// Each side is checked on its own and only positive doubles pass, so nothing requires
		/// LongSide to be at least ShortSide.
		/// </summary>
		private static object CoerceSide(DependencyObject sender, object value) {
			if(value is double side && side > 0)
				return side;
			return null;
		}
		private static void SideChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			if(sender is FormulaViewRacetrackArea formula)
				formula.OnPropertyChanged(nameof(Result), nameof(FormatString));
		}

		public string ShortSideLabel {
			get => _shortSideLabel;
			set => SetProperty(ref _shortSideLabel, value, nameof(ShortSideLabel), nameof(FormatString));
		}

		public string ShortSideColor {
			get => _shortSideColor;
			set => SetProperty(ref _shortSideColor, value, nameof(ShortSideColor), nameof(FormatString));
		}

		public string LongSideLabel {
			get => _longSideLabel;
			set => SetProperty(ref _longSideLabel, value, nameof(LongSideLabel), nameof(FormatString));
		}

		public string LongSideColor {
			get => _longSideColor;
			set => SetProperty(ref _longSideColor, value, nameof(LongSideColor), nameof(FormatString));
		}

		public override double? Result {
			get {
				// Both sides must be set for a result; with either one null, the formula shows
				// labels instead of numbers.
				if(ShortSide is not double shortSide || LongSide is not double longSide) return null;
				// The short side is the diameter of the end caps plus the straight middle: short 2
				// and long 5 give π·1² + 2·(5−2) = π + 6 ≈ 9.142.
				return Math.PI * Math.Pow( shortSide / 2, 2) + shortSide * (longSide - shortSide);
			}
		}

		public override string FormatString {
			get {

				LaTeXBuilder shortSide = ShortSide is double s ? new LaTeXBuilder("").AddNumber(s, NumberFormat).AddUnits(Unit) : new LaTeXBuilder(ShortSideLabel);
				LaTeXBuilder longSide = LongSide is double l ? new LaTeXBuilder("").AddNumber(l, NumberFormat).AddUnits(Unit) : new LaTeXBuilder(LongSideLabel);
				LaTeXBuilder result = Result is double r ? new LaTeXBuilder("").AddNumber(r, NumberFormat).AddUnits(Unit, 2) : new LaTeXBuilder(ResultLabel);

				shortSide.WrapInColor(ShortSideColor);
				longSide.WrapInColor(LongSideColor);
				result.WrapInColor(ResultColor);

				// The short side appears three times, in the cap fraction, as the rectangle's
				// width and inside the long-minus-short difference, each time with the same
				// colour.
				return new LaTeXBuilder()
					.AddPi().AddDot().OpenParens().AddFraction(shortSide, 2).CloseParens().AddExponent(2)
					.Add("+", shortSide).AddDot().OpenParens().Add(longSide, "-", shortSide).CloseParens()
					.Add("=", result)
				.ToString();

			}
		}

	}

}
