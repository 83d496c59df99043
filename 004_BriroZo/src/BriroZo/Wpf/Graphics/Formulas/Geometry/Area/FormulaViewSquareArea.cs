/*
 * Shows a square's area as a coloured LaTeX formula, s² = A. Side is coerced to a positive value
 * or null, and its change callback raises Result and FormatString, both recomputed on each read.
 * The label and colour setters raise only FormatString.
 */
using System.Windows;

using BriroZo.Core;

namespace BriroZo.Wpf.Graphics.Formulas.Geometry.Area;

public class FormulaViewSquareArea : FormulaView
{
	#region Member Variables & Constructor

	public FormulaViewSquareArea( )
	{
		ResultLabel = "Area";
	}

	#endregion

	#region Dependency Properties

	public static readonly DependencyProperty SideProperty = DependencyProperty.Register(
		nameof( Side ),
		typeof( double? ),
		typeof( FormulaViewSquareArea ),
		new FrameworkPropertyMetadata( null, Side_Changed, Coerce_Side )
	);

	public double? Side
	{
		get => ( double? )GetValue( SideProperty );
		set => SetValue( SideProperty, value );
	}

	/// <summary>
	/// Zero, negative, NaN and non-double values all become null. For example, −2 reads back as
	/// unset, while 3 is kept.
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
	/// Raised only when the coerced value changes, for both properties that read Side.
	/// </summary>
	private static void Side_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
	{
		( sender as FormulaViewSquareArea )?.OnPropertyChanged( nameof( Result ), nameof( FormulaView.FormatString ) );
	}

	#endregion

	#region Methods

	public override double? Result
	{
		get
		{
			// For s = 3 this returns 9. An unset side returns null.
			if( Side is not double s )
				return null;

			return Math.Pow( s, 2 );
		}
	}

	#endregion

	#region Properties

	private string _sideLabel = "side";
	public string SideLabel
	{
		get => _sideLabel;
		set => this.SetProperty( ref _sideLabel, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _sideColor = "blue";
	public string SideColor
	{
		get => _sideColor;
		set => this.SetProperty( ref _sideColor, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	public override string FormatString
	{
		get
		{
			// A known side becomes its number with units, otherwise SideLabel. The area's units
			// are added with an extra argument of 2.
			LaTeXBuilder side = Side is double s
				? new LaTeXBuilder()
					.AddNumber( s, NumberFormat )
					.AddUnits( Unit )
				: new LaTeXBuilder( SideLabel );

			LaTeXBuilder result = Result is double r
				? new LaTeXBuilder()
					.AddNumber( r, NumberFormat )
					.AddUnits( Unit, 2 )
				: new LaTeXBuilder( ResultLabel );

			side.WrapInColor( SideColor );
			result.WrapInColor( ResultColor );

			return
			(
				new LaTeXBuilder()
					.Add
					(
						side
					)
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
