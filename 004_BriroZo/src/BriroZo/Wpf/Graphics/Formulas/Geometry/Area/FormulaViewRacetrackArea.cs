/*
 * Computes the area of a racetrack shape as a circle of diameter s plus an s by (ℓ − s) rectangle,
 * and renders it as π·(s/2)² + s·(ℓ − s) = A in LaTeX. ShortSide and LongSide are coerced
 * dependency properties that share one change callback raising Result and FormatString. The four
 * label and colour properties each announce only FormatString.
 */
using System.Windows;

using BriroZo.Core;

namespace BriroZo.Wpf.Graphics.Formulas.Geometry.Area;

public class FormulaViewRacetrackArea : FormulaView
{
	#region Member Variables & Constructor

	public FormulaViewRacetrackArea( )
	{
		ResultLabel = "Area";
	}

	#endregion

	#region Dependency Properties

	/// <summary>
	/// Both sides share the same coercion and change callbacks.
	/// </summary>
	public static readonly DependencyProperty ShortSideProperty = DependencyProperty.Register(
		nameof( ShortSide ),
		typeof( double? ),
		typeof( FormulaViewRacetrackArea ),
		new FrameworkPropertyMetadata( null, Side_Changed, Coerce_Side )
	);

	public static readonly DependencyProperty LongSideProperty = DependencyProperty.Register(
		nameof( LongSide ),
		typeof( double? ),
		typeof( FormulaViewRacetrackArea ),
		new FrameworkPropertyMetadata( null, Side_Changed, Coerce_Side )
	);

	public double? ShortSide
	{
		get => ( double? )GetValue( ShortSideProperty );
		set => SetValue( ShortSideProperty, value );
	}

	public double? LongSide
	{
		get => ( double? )GetValue( LongSideProperty );
		set => SetValue( LongSideProperty, value );
	}

	/// <summary>
	/// Each side is coerced on its own to a positive value or null. Nothing ties LongSide to
	/// ShortSide.
	/// </summary>
	private static object? Coerce_Side( DependencyObject sender, object value )
	{
		double v;
		if( value is double && ( v = ( double )value ) > 0 )
		{
			object result = v;
			return result;
		}

		else
			return default( object );
	}

	/// <summary>
	/// Either side changing invalidates both the number and the formula text.
	/// </summary>
	private static void Side_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
	{
		( sender as FormulaViewRacetrackArea )?.OnPropertyChanged( nameof( Result ), nameof( FormulaView.FormatString ) );
	}

	#endregion

	#region Properties

	private string _shortSideLabel = "short";
	public string ShortSideLabel
	{
		get => _shortSideLabel;
		set => this.SetProperty( ref _shortSideLabel, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _shortSideColor = "blue";
	public string ShortSideColor
	{
		get => _shortSideColor;
		set => this.SetProperty( ref _shortSideColor, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _longSideLabel = "long";
	public string LongSideLabel
	{
		get => _longSideLabel;
		set => this.SetProperty( ref _longSideLabel, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _longSideColor = "magenta";
	public string LongSideColor
	{
		get => _longSideColor;
		set => this.SetProperty( ref _longSideColor, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	#endregion

	#region Methods

	public override double? Result
	{
		get
		{
			// The result is null unless both sides are set. For s = 2 and ℓ = 5: π·1 + 2·3 ≈
			// 9.142. With ℓ = s the rectangle term is 0, leaving a circle's area, and ℓ < s makes
			// that term negative.
			if( ShortSide is not double s || LongSide is not double ℓ )
				return null;

			return ( Math.PI * Math.Pow( s / 2, 2 ) )
				+ ( s * ( ℓ - s ) );
		}
	}

	public override string FormatString
	{
		get
		{
			// Known sides show as numbers with units, unknown ones as their labels, each in its
			// own colour.
			LaTeXBuilder shortSide = ShortSide is double s
				? new LaTeXBuilder()
					.AddNumber( s, NumberFormat )
					.AddUnits( Unit )
				: new LaTeXBuilder( ShortSideLabel );

			LaTeXBuilder longSide = LongSide is double ℓ
				? new LaTeXBuilder()
					.AddNumber( ℓ, NumberFormat )
					.AddUnits( Unit )
				: new LaTeXBuilder( LongSideLabel );

			LaTeXBuilder result = Result is double r
				? new LaTeXBuilder()
					.AddNumber( r, NumberFormat )
					.AddUnits( Unit, 2 )
				: new LaTeXBuilder( ResultLabel );

			shortSide.WrapInColor( ShortSideColor );
			longSide.WrapInColor( LongSideColor );
			result.WrapInColor( ResultColor );

			// The shortSide builder is inserted three times: in the fraction, as the multiplier
			// and in the difference ℓ − s.
			return
			(
				new LaTeXBuilder()
					.AddPi()
					.AddDot()
					.OpenParens()
					.AddFraction
					(
						shortSide,
						2
					)
					.CloseParens()
					.AddExponent( 2 )
					.Add
					(
						"+",
						shortSide
					)
					.AddDot()
					.OpenParens()
					.Add( longSide, "-", shortSide )
					.CloseParens()
					.Add
					(
						"=",
						result
					)
			)
			.ToString();
		}
	}

	#endregion
}
