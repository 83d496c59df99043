/*
 * Shows the area of a circle from its diameter as a coloured LaTeX formula, π·(d/2)² = A. Diameter
 * is coerced to a positive value or null, and its change callback announces both Result and
 * FormatString, which are recomputed in their getters. Label and colour setters announce only
 * FormatString, since they change the text but not the number.
 */
using System.Windows;

using BriroZo.Core;

namespace BriroZo.Wpf.Graphics.Formulas.Geometry.Area;

public class FormulaViewCircularAreaFromDiameter : FormulaView
{
	#region Member Variables & Constructor

	public FormulaViewCircularAreaFromDiameter( )
	{
		ResultLabel = "Area";
	}

	#endregion

	#region Dependency Properties

	public static readonly DependencyProperty DiameterProperty = DependencyProperty.Register(
		nameof( Diameter ),
		typeof( double? ),
		typeof( FormulaViewCircularAreaFromDiameter ),
		new FrameworkPropertyMetadata( null, Diameter_Changed, Coerce_Diameter )
	);

	public double? Diameter
	{
		get => ( double? )GetValue( DiameterProperty );
		set => SetValue( DiameterProperty, value );
	}

	/// <summary>
	/// A non-double, zero, negative or NaN input becomes null, so the property reads as unset. For
	/// example, −3 and 0 both store null, while 2.5 is kept.
	/// </summary>
	private static object? Coerce_Diameter( DependencyObject sender, object value )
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
	/// Runs only when the coerced value changes, so setting 0 after −1 raises nothing.
	/// </summary>
	private static void Diameter_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
	{
		( sender as FormulaViewCircularAreaFromDiameter )?.OnPropertyChanged( nameof( Result ), nameof( FormulaView.FormatString ) );
	}

	#endregion

	#region Properties

	private string _diameterLabel = "diameter";
	public string DiameterLabel
	{
		get => _diameterLabel;
		set => this.SetProperty( ref _diameterLabel, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _diameterColor = "blue";
	public string DiameterColor
	{
		get => _diameterColor;
		set => this.SetProperty( ref _diameterColor, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	#endregion

	#region Methods

	public override double? Result
	{
		get
		{
			// An unset diameter gives no area. For d = 4: π·(4/2)² = π·4 ≈ 12.566.
			if( Diameter is not double d )
				return null;

			return Math.PI * Math.Pow( d / 2, 2 );
		}
	}

	public override string FormatString
	{
		get
		{
			// Each operand shows its number with units when it is known and its label otherwise.
			// The area's units are added with an extra argument of 2.
			LaTeXBuilder diameter = Diameter is double d
				? new LaTeXBuilder()
					.AddNumber( d, NumberFormat )
					.AddUnits( Unit )
				: new LaTeXBuilder( DiameterLabel );

			LaTeXBuilder result = Result is double r
				? new LaTeXBuilder()
					.AddNumber( r, NumberFormat )
					.AddUnits( Unit, 2 )
				: new LaTeXBuilder( ResultLabel );

			diameter.WrapInColor( DiameterColor );
			result.WrapInColor( ResultColor );

			return
			(
				new LaTeXBuilder()
					.AddPi()
					.AddDot()
					.OpenParens()
					.AddFraction
					(
						diameter,
						2
					)
					.CloseParens()
					.AddExponent( 2 )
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
