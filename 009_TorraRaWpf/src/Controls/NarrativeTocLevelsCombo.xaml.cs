/*
 * Keeps a context's narrative TOC level in step with the combo's selected index, so the item at
 * index n stands for level n. Assigning Context pushes its value into the selection, and user
 * picks write back.
 */
using System.Windows.Controls;
using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

/// <summary>Picker for <see cref="Context.NarrativeTocLevels"/>.</summary>
public partial class NarrativeTocLevelsCombo : ComboBox
{
    private Context? _context;

    public NarrativeTocLevelsCombo()
    {
        InitializeComponent();
    }

    public Context? Context
    {
        get => _context;
        set
        {
            _context = value;
            IsEnabled = _context is not null;
            // A null context gives -1, which clears the selection; the guard in OnSelectionChanged
            // then ignores that -1 instead of writing it anywhere.
            SelectedIndex = _context?.NarrativeTocLevels ?? -1;
        }
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        if (Context is null || SelectedIndex < 0) return;
        Context.NarrativeTocLevels = SelectedIndex;
    }
}
