/*
 * Builds a paragraph describing one or more fireplace openings from width and height text typed by
 * the user. Each FireplaceOpening validates its own fields through IDataErrorInfo.
 * FireplaceOpeningsCollection adds a check for repeated names and merges all messages into one
 * error text. The calculator holds the collection in Openings, restores it from settings JSON or
 * starts with one preset-named opening, and lets the New and Delete commands change the rows.
 * GetResult returns a Failure while any error text exists; otherwise it sums the areas and returns
 * the paragraph with the collection serialized as settings.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using TorraRa.Core;

namespace TorraRa.Plugins.SyriRia.Calculators;

public partial class FireplaceOpening : ObservableObject, IDataErrorInfo
{
    [ObservableProperty]
    private string name = "";

    [ObservableProperty]
    private string width = "";

    [ObservableProperty]
    private string height = "";

    /// <summary>
    /// WPF reads an empty string as no error, so null validator results become empty, and unknown
    /// properties count as valid.
    /// </summary>
    string IDataErrorInfo.this[string columnName] => columnName switch
    {
        nameof(Name) => InputUtil.ValidateString("Name", Name) ?? "",
        nameof(Width) => InputUtil.ValidateDouble("Width", Width) ?? "",
        nameof(Height) => InputUtil.ValidateDouble("Height", Height) ?? "",
        _ => ""
    };

    string IDataErrorInfo.Error => "";

    public FireplaceOpening()
    {
    }

    public static readonly string[] PresetNames =
        ["Front", "Left Side", "Right Side", "Rear"];
}

public class FireplaceOpeningsCollection(IEnumerable<FireplaceOpening>? initialOpenings = null)
    : ObservableCollection<FireplaceOpening>(initialOpenings ?? [])
{
    /// <summary>
    /// Creates a collection with one opening named after the first preset, leaving its width and
    /// height empty.
    /// </summary>
    public static FireplaceOpeningsCollection GetInitialized()
    {
        var initialOpening = new FireplaceOpening()
        { 
            Name = FireplaceOpening.PresetNames.First()
        };

        return new([initialOpening]);
    }

    /// <summary>
    /// Duplicate-name messages come first, then each distinct per-opening error, joined by
    /// newlines. Grouping uses the raw Name, so it is case-sensitive and untrimmed. For example,
    /// two openings named Front give "The name Front is used 2 times". GetResult treats null as
    /// nothing wrong.
    /// </summary>
    public string? ErrorText => this
        .GroupBy(opening => opening.Name)
        .Where(group => group.Count() > 1)
        .Select(group => $"The name {group.Key} is used {group.Count()} times")
        .ToList()
        .AddMany(this
            .SelectMany(x => x.GetErrors())
            .Distinct())
        .Join("\n")
        .TrimToNull();
}

[Plugin("Fireplace Opening Calculator")]
public partial class FireplaceOpeningCalculator : TextGenerator
{
    private FireplaceOpeningsCollection _openings;

    public FireplaceOpeningCalculator(string? settingsJSON)
    {
        // InitializeComponent must run before UnitsLabel is used, because it creates the named
        // elements.
        InitializeComponent();
        InitializeCommands();

        UnitsLabel.Text = $"Current Units: {Globals.CurrentDimensionFormatter.Units.PluralValue}";

        // Restores openings from saved settings, falling back to the single preset opening.
        _openings = GetSettings<FireplaceOpeningsCollection>(settingsJSON) 
            ?? FireplaceOpeningsCollection.GetInitialized();
    }

    private void InitializeCommands()
    {
        CommandBindings
            .Add(ApplicationCommands.New, AddOpening_Executed)
            .Add(ApplicationCommands.Delete, DeleteOpening_Executed);
    }

    private void AddOpening_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        Openings.Add(new FireplaceOpening());
    }

    private void DeleteOpening_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // Deleting the last opening replaces the collection with a fresh initialized one instead
        // of emptying it, which also clears its fields.
        if (Openings.Count > 1)
        {
            if (e.Parameter is FireplaceOpening opening)
                Openings.Remove(opening);
        }
        else
        {
            Openings = FireplaceOpeningsCollection.GetInitialized();
        }
    }

    public FireplaceOpeningsCollection Openings
    {
        get => _openings;
        set
        {
            // Compares references, so only a different instance raises PropertyChanged, which
            // bindings need after Delete swaps the collection.
            if (_openings == value)
                return;

            _openings = value;
            OnPropertyChanged();
        }
    }

    protected override Result GetResult()
    {
        // Any reported error returns a Failure here, before double.Parse is reached.
        if (Openings.ErrorText is { } errorText)
            return new Result.Failure(errorText);

        StringBuilder sb = new();
        double combinedArea = 0d;
        var multipleOpenings = Openings.Count > 1;
        foreach (var (index, opening) in Openings.Enumerated())
        {
            String name = opening.Name.Trim();
            double width = double.Parse(opening.Width);
            double height = double.Parse(opening.Height);
            double area = width * height;
            
            combinedArea += area;

            string widthText = Globals.CurrentDimensionFormatter.Dimension(width);
            string heightText = Globals.CurrentDimensionFormatter.Dimension(height);
            string areaText = Globals.CurrentDimensionFormatter.Area(area);
            // With several openings, each sentence starts with two spaces so it follows the
            // summary inserted later. For example, 36 by 30 and 20 by 30 give areas of 1080 and
            // 600, combined 1680.
            string phrase = multipleOpenings
                ? $"  The {name} opening is {widthText} wide by {heightText} high with a cross-sectional area of {areaText}."
                : $"The {name} fireplace opening is {widthText} wide by {heightText} high with a cross-sectional area of {areaText}.";

            sb.Append(phrase);
        }

        var areaCombinedText = Globals.CurrentDimensionFormatter.Area(combinedArea);
        if (multipleOpenings)
        {
            // Inserted at the front after the loop, because the combined area is known only once
            // every opening is summed.
            sb.Insert(0, $"There are {Openings.Count.AsWords()} fireplace openings with a combined cross-sectional area of {areaCombinedText}.");
        }

        string text = sb.ToString();
        string settingsJSON = GetSettingsJSON(Openings);

        return new Result.Success(text, TextGenerationMode.Paragraph, null, settingsJSON);
    }
}
