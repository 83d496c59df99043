/*
 * Lets the user pick a flue opening shape, enter its dimensions and get a sentence describing the
 * opening's size and area. Choosing a profile in the selector creates a fresh model of that
 * profile's ModelType and makes it the DataContext, and the control's GetResult forwards to that
 * model. Each model validates its text fields through IDataErrorInfo, computes the area, and
 * returns the sentence together with a JSON dictionary holding the profile name and the raw
 * inputs. The constructor reads that same dictionary back to reselect the profile and refill the
 * fields, so the keys written and the keys read must stay in step.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using TorraRa.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorraRa.Plugins.SyriRia.Calculators;

[Plugin( "Flue Opening Calculator" )]
public partial class FlueOpeningCalculator : TextGenerator
{
	/// <summary>
	/// settingsJSON is the JSON the models emit in their Success results; when it yields no
	/// settings or names a profile that is not in All, the selector starts with nothing chosen.
	/// </summary>
	public FlueOpeningCalculator( String settingsJSON )
	{
		InitializeComponent();

		UnitsLabel.Text = "Current Units: " + Globals.CurrentDimensionFormatter.Units.PluralValue;

		FlueOpeningProfileSelector.ItemsSource = FlueOpeningProfile.All;

		// Restore settings if they exist.
		var settings = this.GetSettings<Settings>( settingsJSON );

		if ( settings is not null &&
			 FlueOpeningProfile.All.FirstOrDefault( p => p.Name == settings[nameof( FlueOpeningProfile )] ) is FlueOpeningProfile profile )
		{
			// Selecting the profile must come first: in this class DataContext is assigned only in
			// FlueOpeningProfileSelector_SelectionChanged, and the switch below fills whichever
			// model that handler left there.
			FlueOpeningProfileSelector.SelectedItem = profile;

			// Each case copies back the raw strings saved under the model's property names; a
			// missing key gives an empty string, which ValidateDouble reports as blank for the
			// shapes whose validation appears here.
			switch ( DataContext )
			{
				case SquareFlueOpening sq: sq.Side = settings.GetValueOrDefault( nameof( SquareFlueOpening.Side ), String.Empty ); break;
				case CircleFlueOpening c: c.Diameter = settings.GetValueOrDefault( nameof( CircleFlueOpening.Diameter ), String.Empty ); break;
				case RectangleFlueOpening r:
					r.Length = settings.GetValueOrDefault( nameof( RectangleFlueOpening.Length ), String.Empty );
					r.Width = settings.GetValueOrDefault( nameof( RectangleFlueOpening.Width ), String.Empty );
					break;
				case OvalFlueOpening o:
					o.Length = settings.GetValueOrDefault( nameof( OvalFlueOpening.Length ), String.Empty );
					o.Width = settings.GetValueOrDefault( nameof( OvalFlueOpening.Width ), String.Empty );
					break;
				case UnlinedFlueOpening u:
					u.Length = settings.GetValueOrDefault( nameof( UnlinedFlueOpening.Length ), String.Empty );
					u.Width = settings.GetValueOrDefault( nameof( UnlinedFlueOpening.Width ), String.Empty );
					break;
			}
		}
	}

	/// <summary>
	/// Reports a failure when no profile is chosen, because DataContext is then null; otherwise the
	/// selected model does all the work.
	/// </summary>
	protected override Result GetResult()
	{
		if ( DataContext is not FlueOpening calculator )
			return new Result.Failure( "Nothing selected" );

		return calculator.GetResult();
	}

	private void FlueOpeningProfileSelector_SelectionChanged( Object sender, SelectionChangedEventArgs e )
	{
		var profile = FlueOpeningProfileSelector.SelectedItem as FlueOpeningProfile;

		// Every selection builds a new model through its parameterless constructor, so values
		// typed under the previous shape are dropped; clearing the selection sets DataContext to
		// null.
		var model = profile is not null ? (FlueOpening)Activator.CreateInstance( profile.ModelType )! : null;

		DataContext = model;
	}

	/// <summary>
	/// String-to-string map that matches the dictionary each model serialises into its Success
	/// result.
	/// </summary>
	public class Settings : Dictionary<String, String?>;
}

/// <summary>
/// Name is what gets persisted and matched on restore, so renaming a profile stops older saved
/// settings from reselecting it. Geometry is a path-markup outline of the shape, and ModelType must
/// be a FlueOpening subclass with a public parameterless constructor so that
/// Activator.CreateInstance can build it.
/// </summary>
public record FlueOpeningProfile( String Name, Geometry Geometry, Type ModelType )
{
	public static readonly FlueOpeningProfile Square = new( "Square", Geometry.Parse( "M0,0 L40,0 40,40 0,40 Z" ), typeof( SquareFlueOpening ) );
	public static readonly FlueOpeningProfile Circle = new( "Circle", Geometry.Parse( "M20,0 A20,20 0 0 0 20,40 A20,20 0 0 0 20,0 Z" ), typeof( CircleFlueOpening ) );
	public static readonly FlueOpeningProfile Rectangle = new( "Rectangle", Geometry.Parse( "M0,0 L60,0 60,40 0,40 Z" ), typeof( RectangleFlueOpening ) );
	public static readonly FlueOpeningProfile Oval = new( "Oval", Geometry.Parse( "M20,0 A20,20 0 0 0 20,40 L50,40 A20,20 0 0 0 50,0 Z" ), typeof( OvalFlueOpening ) );
	public static readonly FlueOpeningProfile Unlined = new( "Unlined", Geometry.Parse( "M0,0 L40,0 40,40 0,40 Z" ), typeof( UnlinedFlueOpening ) );
	/// <summary>
	/// The selector offers the profiles in this order, and restore searches this array by Name.
	/// </summary>
	public static readonly FlueOpeningProfile[] All = [Square, Circle, Rectangle, Oval, Unlined];
}

public sealed partial class CircleFlueOpening : FlueOpening, System.ComponentModel.IDataErrorInfo
{
	[ObservableProperty]
	private String diameter = "";

	public override String Error => "";
	/// <summary>
	/// IDataErrorInfo lookup: a valid Diameter makes ValidateDouble return null, which ?? turns
	/// into an empty string, the same result as for any other column name.
	/// </summary>
	public override String? this[String columnName]
	{
		get => ( columnName switch
		{
			nameof( Diameter ) => InputUtil.ValidateDouble( nameof( Diameter ), Diameter ),
			_ => ""
		} ) ?? "";
	}

	public override TextGenerator.Result GetResult()
	{
		// The calculation runs only when ErrorText is not a String; Double.Parse then depends on
		// the validator having accepted the text as a positive number.
		if ( ErrorText is String errors )
			return new TextGenerator.Result.Failure( errors );

		Double d = Double.Parse( Diameter! );

		// Area of a circle from its diameter: d = 10 gives π × 5² ≈ 78.54 in the current area
		// units.
		Double area = Math.PI * Math.Pow( d / 2, 2 );

		String diameterText = Globals.CurrentDimensionFormatter.Dimension( d );
		String areaText = Globals.CurrentDimensionFormatter.Area( area );

		String plaintext = $"The lined flue has a round opening with a diameter of {diameterText}. It has a cross-sectional/effective flue area of {areaText}.";

		// Stores the raw input text, not the parsed number, under the keys the constructor reads
		// back.
		var dict = new Dictionary<String, String?>()
		{
			[nameof( FlueOpeningProfile )] = FlueOpeningProfile.Circle.Name,
			[nameof( Diameter )] = Diameter,
		};

		String json = JsonConvert.SerializeObject( dict );

		return new TextGenerator.Result.Success( plaintext, TextGenerationMode.PlainText, AltText: null, json );
	}
}
public sealed partial class RectangleFlueOpening : FlueOpening, System.ComponentModel.IDataErrorInfo
{
	[ObservableProperty]
	private String length = "";
	[ObservableProperty]
	private String width = "";

	public override String Error => "";
	public override String? this[String columnName]
	{
		get => ( columnName switch
		{
			nameof( Length ) => InputUtil.ValidateDouble( nameof( Length ), Length ),
			nameof( Width ) => InputUtil.ValidateDouble( nameof( Width ), Width ),
			_ => ""
		} ) ?? "";
	}

	public override TextGenerator.Result GetResult()
	{
		if ( ErrorText is String errors )
			return new TextGenerator.Result.Failure( errors );

		Double l = Double.Parse( Length! );
		Double w = Double.Parse( Width! );

		// Plain rectangle area, for example 8 × 12 = 96; the effective area comes separately from
		// GetEffectiveArea, and the sentence shows both.
		Double area = l * w;
		Double effectiveArea = GetEffectiveArea( l, w );

		String lengthText = Globals.CurrentDimensionFormatter.Dimension( l );
		String widthText = Globals.CurrentDimensionFormatter.Dimension( w );
		String areaText = Globals.CurrentDimensionFormatter.Area( area );
		String effectiveAreaText = Globals.CurrentDimensionFormatter.Area( effectiveArea );

		String plaintext = $"The lined flue has a rectangular opening with a length of {lengthText} and a width of {widthText}. It has a cross-sectional area of {areaText} with an effective flue area of {effectiveAreaText}.";

		// When there is a warning it is appended after a blank line and also returned as AltText;
		// otherwise AltText stays null.
		String? warning = GetAspectRatioWarning( l, w );
		if ( warning is not null )
		{
			plaintext += "\r\n\r\n" + warning;
		}

		var dict = new Dictionary<String, String?>()
		{
			[nameof( FlueOpeningProfile )] = FlueOpeningProfile.Rectangle.Name,
			[nameof( Length )] = Length,
			[nameof( Width )] = Width,
		};

		String json = JsonConvert.SerializeObject( dict );

		return new TextGenerator.Result.Success( plaintext, TextGenerationMode.PlainText, AltText: warning, json );
	}
}
public sealed partial class OvalFlueOpening : FlueOpening, System.ComponentModel.IDataErrorInfo
{
	[ObservableProperty]
	private String length = "";
	[ObservableProperty]
	private String width = "";

	public override String Error => "";
	public override String? this[String columnName]
	{
		get => ( columnName switch
		{
			nameof( Length ) => InputUtil.ValidateDouble( nameof( Length ), Length ),
			nameof( Width ) => InputUtil.ValidateDouble( nameof( Width ), Width ),
			_ => ""
		} ) ?? "";
	}

	public override TextGenerator.Result GetResult()
	{
		if ( ErrorText is String errors )
			return new TextGenerator.Result.Failure( errors );

		Double l = Double.Parse( Length! );
		Double w = Double.Parse( Width! );

		// length is the LONGER dimension
		// width is the SHORTER dimension

		Double length = ( l >= w ) ? l : w;
		// Sorting makes the area formula independent of which field holds the larger value, so
		// entering 12 and 20 gives the same area as entering 20 and 12.
		Double width = ( l >= w ) ? w : l;

		// Treats the oval as a central rectangle of (length − width) × width plus two half-circles
		// of diameter width, which together make one full circle: length 20 and width 12 give 8 ×
		// 12 = 96 plus π × 6² ≈ 113.1, about 209.1 in total.
		Double area = ( length - width ) * width + Math.PI * Math.Pow( width / 2, 2 );
		// GetEffectiveArea and the displayed dimension texts still receive the values in the order
		// they were typed, not the sorted ones.
		Double effectiveArea = GetEffectiveArea( l, w );

		String lengthText = Globals.CurrentDimensionFormatter.Dimension( l );
		String widthText = Globals.CurrentDimensionFormatter.Dimension( w );
		String areaText = Globals.CurrentDimensionFormatter.Area( area );
		String effectiveAreaText = Globals.CurrentDimensionFormatter.Area( effectiveArea );

		// The single-area wording is used only when the two areas are exactly equal as doubles.
		String plaintext = area == effectiveArea
			? $"The lined flue has an oval opening with a length of {lengthText} and a width of {widthText}. It has a cross-sectional/effective flue area of {areaText}."
			: $"The lined flue has an oval opening with a length of {lengthText} and a width of {widthText}. It has a cross-sectional area of {areaText} with an effective flue area of {effectiveAreaText}.";

		String? warning = GetAspectRatioWarning( l, w );
		if ( warning is not null )
		{
			plaintext += "\r\n\r\n" + warning;
		}

		var dict = new Dictionary<String, String?>()
		{
			[nameof( FlueOpeningProfile )] = FlueOpeningProfile.Oval.Name,
			[nameof( Length )] = Length,
			[nameof( Width )] = Width,
		};

		String json = JsonConvert.SerializeObject( dict );

		return new TextGenerator.Result.Success( plaintext, TextGenerationMode.PlainText, AltText: warning, json );
	}
}
public sealed partial class UnlinedFlueOpening : FlueOpening, System.ComponentModel.IDataErrorInfo
{
	[ObservableProperty]
	private String length = "";
	[ObservableProperty]
	private String width = "";

	public override String Error => "";
	public override String? this[String columnName]
	{
		get => ( columnName switch
		{
			nameof( Length ) => InputUtil.ValidateDouble( nameof( Length ), Length ),
			nameof( Width ) => InputUtil.ValidateDouble( nameof( Width ), Width ),
			_ => ""
		} ) ?? "";
	}

	public override TextGenerator.Result GetResult()
	{
		if ( ErrorText is String errors )
			return new TextGenerator.Result.Failure( errors );

		Double l = Double.Parse( Length! );
		Double w = Double.Parse( Width! );

		// Same arithmetic and warning handling as the lined rectangle; only the wording and the
		// saved profile name differ.
		Double area = l * w;
		Double effectiveArea = GetEffectiveArea( l, w );

		String lengthText = Globals.CurrentDimensionFormatter.Dimension( l );
		String widthText = Globals.CurrentDimensionFormatter.Dimension( w );
		String areaText = Globals.CurrentDimensionFormatter.Area( area );
		String effectiveAreaText = Globals.CurrentDimensionFormatter.Area( effectiveArea );

		String plaintext = $"The unlined flue has a rectangular opening with a length of {lengthText} and a width of {widthText}. It has a cross-sectional area of {areaText} with an effective flue area of {effectiveAreaText}.";

		String? warning = GetAspectRatioWarning( l, w );
		if ( warning is not null )
		{
			plaintext += "\r\n\r\n" + warning;
		}

		var dict = new Dictionary<String, String?>()
		{
			[nameof( FlueOpeningProfile )] = FlueOpeningProfile.Unlined.Name,
			[nameof( Length )] = Length,
			[nameof( Width )] = Width,
		};

		String json = JsonConvert.SerializeObject( dict );

		return new TextGenerator.Result.Success( plaintext, TextGenerationMode.PlainText, AltText: warning, json );
	}
}
