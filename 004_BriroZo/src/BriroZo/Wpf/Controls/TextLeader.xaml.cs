using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace BriroZo.Wpf.Controls;

/// <summary>Interaction logic for TextLeader.xaml</summary>
public partial class TextLeader
{
	static TextLeader()
	{
		// Shares TextBlock's property through AddOwner, so the leader takes part in the same
		// foreground value inheritance as text.
		ForegroundProperty = TextBlock.ForegroundProperty.AddOwner(typeof(TextLeader));
	}

	/// <summary>Identifies the <see cref="Foreground" /> dependency property.</summary>
	public static readonly DependencyProperty ForegroundProperty;

	/// <summary>Identifies the <see cref="StrokeThickness" /> dependency property.</summary>
	public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(TextLeader), new FrameworkPropertyMetadata(2.0));

	/// <summary>Identifies the <see cref="StrokeDashArray" /> dependency property.</summary>
	public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register("StrokeDashArray", typeof(DoubleCollection), typeof(TextLeader), new FrameworkPropertyMetadata(new DoubleCollection(new double[] { 2, 2 })));


	/// <summary>Initializes a new instance of the <see cref="TextLeader" /> class.</summary>
	public TextLeader()
	{
		InitializeComponent();

	}

	// StrokeThickness extends upwards '-strokeThickness/2' and downwards 'strokeThickness/2', so we need to include it in the value
	private Object ConvertBaseline(Object[] values)
	{
		// With baseline 12 and thickness 2 this gives 11. Both values must be boxed doubles, or
		// unboxing throws.
		var baseLine = (double)values[0];
		var strokeThickness = (double)values[1];
		return baseLine - strokeThickness / 2.0;
	}

	/// <summary>Gets or sets the foreground brush of the leader object .</summary>
	public Brush Foreground
	{
		get => (Brush)GetValue(ForegroundProperty);
		set => SetValue(ForegroundProperty, value);
	}

	/// <summary>Gets or sets the thickness of the leader line.</summary>
	public double StrokeThickness
	{
		get => (double)GetValue(StrokeThicknessProperty);
		set => SetValue(StrokeThicknessProperty, value);
	}

	/// <summary>Gets or sets the dash pattern of the leader line.</summary>
	public DoubleCollection StrokeDashArray
	{
		// WPF dash lengths are multiples of StrokeThickness, so the default 2, 2 at thickness 2
		// draws 4-pixel dashes and 4-pixel gaps.
		get => (DoubleCollection)GetValue(StrokeDashArrayProperty);
		set => SetValue(StrokeDashArrayProperty, value);
	}



}
