/*
 * Wraps one narrative type for the summary editor's list: IsIncluded reads and edits whether its
 * name is in the section's NarrativeTypes collection, and ICheckable forwards to it.
 */
using System.Windows.Media;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Model;
using BriroZo.Wpf.Media;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

public class SummarySectionNarrativeType(
    Model.Printing.SummarySection summarySection, 
    Model.NarrativeType narrativeType
    ) : ObservableObject, ICheckable
{
    private Model.Printing.SummarySection SummarySection { get; } = summarySection;
    public string Name { get; } = narrativeType.Name;
    /// <summary>
    /// The brush is built once from the type's color at construction.
    /// </summary>
    public Brush Color { get; } = new SolidColorBrush(narrativeType.ColorInfo.ConvertTo<Color>());

    public bool IsIncluded
    {
        get => SummarySection.NarrativeTypes.Contains(Name);
        set
        {
            if (value)
                SummarySection.NarrativeTypes.Add(Name);
            else
                SummarySection.NarrativeTypes.Remove(Name);

            // Raised even when the value did not change.
            NotifyPropertyChanged();
        }
    }

    bool ICheckable.IsChecked
    { 
        get => IsIncluded; 
        set => IsIncluded = value; 
    }
}
