/*
 * Code-behind for a tab that shows a narrative's estimate items and binds the tab header text to
 * the item count through a converter that turns that count into a title.
 */
namespace TorraRa.Wpf.TabbedEditors.Tabs;

using BriroZo.Core;
using System.Windows.Input;
using Model;

/// <summary>
///     Interaction logic for EstimateItemsTab.xaml
/// </summary>
public partial class EstimateItemsTab
{
    private void InitializeCommands()
    {
    }

    public EstimateItemsTab(Narrative narrative)
    {
        InitializeComponent();
        InitializeCommands();
        DataContext = narrative;
        // This is set before the header binding below so that ConvertTitle can read it.
        Narrative = narrative;
        // The header counts the items (see ConvertTitle); it is refreshed when the count changes.
        TabTitleTextBlock.SetBinding(System.Windows.Controls.TextBlock.TextProperty,
            new System.Windows.Data.Binding(nameof(narrative.EstimateItems.Count)) { Source = narrative.EstimateItems, Converter = new BriroZo.Wpf.Converters.InlineConverter { Convert = ConvertTitle } });
    }

    public Narrative Narrative { get; init; }

    private void TabItem_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
    }

    [InUse(nameof(ConvertTitle), "Used in an inline converter on the page")]
    private object ConvertTitle(object c)
    {
        // The binding's value c is ignored, and the count is read from Narrative directly.
        var count = Narrative.EstimateItems.Count;
        // A count of zero falls back to the plural name.
        return count != 0 ? EstimateItem.TypeName.GetValue(count, true) : EstimateItem.TypeName.PluralValue;
    }
}
