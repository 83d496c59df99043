using System.Windows;

using BriroZo.Core;

namespace BriroZo.Wpf.Graphics.Formulas.Geometry.Area;

/// <summary>
/// Shows a rectangle's area as a coloured LaTeX product, a·b = A. SideA and SideB are dependency
/// properties coerced to positive values or null, and they share one change callback that raises
/// Result and FormatString. Label and colour setters raise only FormatString. The result stays null
/// until both sides hold values.
/// </summary>
public class FormulaViewRectangleArea : FormulaView
{
	#region Member Variables & Constructor

	public FormulaViewRectangleArea( )
	{
		ResultLabel = "Area";
	}

	#endregion

	#region Dependency Properties

	/// <summary>
	/// SideB uses the same coercion and callback as SideA.
	/// </summary>
	public static readonly DependencyProperty SideAProperty = DependencyProperty.Register(
		nameof( SideA ),
		typeof( double? ),
		typeof( FormulaViewRectangleArea ),
		new FrameworkPropertyMetadata( null, Side_Changed, Coerce_Side )
	);

	public static readonly DependencyProperty SideBProperty = DependencyProperty.Register(
		nameof( SideB ),
		typeof( double? ),
		typeof( FormulaViewRectangleArea ),
		new FrameworkPropertyMetadata( null, Side_Changed, Coerce_Side )
	);

	public double? SideA
	{
		get => ( double? )GetValue( SideAProperty );
		set => SetValue( SideAProperty, value );
	}

	public double? SideB
	{
		get => ( double? )GetValue( SideBProperty );
		set => SetValue( SideBProperty, value );
	}

	/// <summary>
	/// Non-positive, NaN and non-double inputs become null. For example, 0 clears the side, while
	/// 3.5 is stored.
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
	/// Shared by both sides, since either one affects the product and its formula text.
	/// </summary>
	private static void Side_Changed( DependencyObject sender, DependencyPropertyChangedEventArgs e )
	{
		( sender as FormulaViewRectangleArea )?.OnPropertyChanged( nameof( Result ), nameof( FormulaView.FormatString ) );
	}

	#endregion

	#region Properties

	private string _sideALabel = "length";
	public string SideALabel
	{
		get => _sideALabel;
		set => this.SetProperty( ref _sideALabel, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _sideAColor = "blue";
	public string SideAColor
	{
		get => _sideAColor;
		set => this.SetProperty( ref _sideAColor, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _sideBLabel = "width";
	public string SideBLabel
	{
		get => _sideBLabel;
		set => this.SetProperty( ref _sideBLabel, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	private string _sideBColor = "magenta";
	public string SideBColor
	{
		get => _sideBColor;
		set => this.SetProperty( ref _sideBColor, value, fireChanged: new[] { nameof( FormulaView.FormatString ) } );
	}

	#endregion

	#region Methods

	public override double? Result
	{
		get
		{
			// With a = 3 and b = 4 this returns 12. If either side is unset, the result is null
			// and the formula falls back to labels.
			if( SideA is not double a || SideB is not double b )
				return null;

			return a * b;
		}
	}

	public override string FormatString
	{
		get
		{
			// Each side shows its number with units or its label, then gets wrapped in its own
			// colour. The area's units are added with an extra argument of 2.
			LaTeXBuilder sideA = SideA is double a
				? new LaTeXBuilder()
					.AddNumber( a, NumberFormat )
					.AddUnits( Unit )
				: new LaTeXBuilder( SideALabel );

			LaTeXBuilder sideB = SideB is double b
				? new LaTeXBuilder()
					.AddNumber( b, NumberFormat )
					.AddUnits( Unit )
				: new LaTeXBuilder( SideBLabel );

			LaTeXBuilder result = Result is double r
				? new LaTeXBuilder()
					.AddNumber( r, NumberFormat )
					.AddUnits( Unit, 2 )
				: new LaTeXBuilder( ResultLabel );

			sideA.WrapInColor( SideAColor );
			sideB.WrapInColor( SideBColor );
			result.WrapInColor( ResultColor );

			// The equals sign here is passed with surrounding spaces, " = ".
			return
			(
				new LaTeXBuilder()
					.Add( sideA )
					.AddDot()
					.Add( sideB )
					.Add
					(
						" = ",
						result
					)
			)
			.ToString();
		}
	}

	#endregion
}
