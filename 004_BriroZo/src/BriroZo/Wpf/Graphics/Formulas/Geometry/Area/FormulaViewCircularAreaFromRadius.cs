/*
 * Shows the area of a circle from its radius as a coloured LaTeX formula, π·r² = A. Radius is
 * coerced to a positive value or null, and its change callback announces Result and FormatString,
 * both computed on read. Label and colour setters announce only FormatString.
 */
using System.Windows;

using BriroZo.Core;

namespace BriroZo.Wpf.Graphics.Formulas.Geometry.Area;

public class FormulaViewCircularAreaFromRadius : FormulaView
{
	#region Member Variables & Constructor

	public FormulaViewCircularAreaFromRadius( )
	{
		ResultLabel = "Area";
	}

	#endregion

	#region Dependency Properties

	public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(
		nameof( Radius ),
		typeof( double? ),
		typeof( FormulaViewCircularAreaFromRadius ),
		new FrameworkPropertyMetadata( null, Radius_Changed, Coerce_Radius )
	);

	public double? Radius
	{
		get => ( double? )GetValue( RadiusProperty );
		set => SetValue( RadiusProperty, value );
	}

	/// <summary>
	/// Zero, negative, NaN and non-double values all become null, so for example −1 reads back as
	/// an unset radius, while 4 is kept.
	/// </summary>
	private static object? Coerce_Radius( DependencyObject sender, object value )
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
	/// Both computed getters depend on Radius, so both names are raised. This fires only when the
	/// coerced value actually changes.
	/// </summary>
	private static void Radius_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
	{
		( sender as FormulaViewCircularAreaFromRadius )?.OnPropertyChanged( nameof( Result ), nameof( FormulaView.FormatString ) );
	}

	#endregion

	#region Properties

	private string _radiusLabel = "radius";
	public string RadiusLabel
	{
		get => _radiusLabel;
		set => this.SetProperty( ref _radiusLabel, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _radiusColor = "blue";
	public string RadiusColor
	{
		get => _radiusColor;
		set => this.SetProperty( ref _radiusColor, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	#endregion

	#region Methods

	public override double? Result
	{
		get
		{
			// For r = 2 this gives π·4 ≈ 12.566, matching the diameter view with d = 4.
			if( Radius is not double r )
				return null;

			return Math.PI * Math.Pow( r, 2 );
		}
	}

	public override string FormatString
	{
		get
		{
			// A known radius is shown as a number with units, otherwise as RadiusLabel. The area's
			// units are added with an extra argument of 2.
			LaTeXBuilder radius = Radius is double r
				? new LaTeXBuilder()
					.AddNumber( r, NumberFormat )
					.AddUnits( Unit )
				: new LaTeXBuilder( RadiusLabel );

			LaTeXBuilder result = Result is double s
				? new LaTeXBuilder()
					.AddNumber( s, NumberFormat )
					.AddUnits( Unit, 2 )
				: new LaTeXBuilder( ResultLabel );

			radius.WrapInColor( RadiusColor ); ;
			result.WrapInColor( ResultColor );

			return
			(
				new LaTeXBuilder()
					.AddPi()
					.AddDot()
					.Add( radius )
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
