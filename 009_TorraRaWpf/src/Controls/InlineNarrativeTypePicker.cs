/*
 * Shows the narrative's type name followed by a colon, colored by that type, and opens a menu
 * above itself listing the context's narrative types plus an entry for editing them. Choosing a
 * type writes Narrative.NarrativeType and raises TypeChosen. The edit entry raises
 * EditTypesRequested. The control subscribes to the assigned narrative's PropertyChanged, so the
 * label follows changes made elsewhere. It underlines itself while hovered or keyboard-focused.
 */
using System;
using System.ComponentModel;
using System.Windows;

using BriroZo.Wpf.Converters;

using TorraRa.Model;

using Brushes       = System.Windows.Media.Brushes;
using ComboBox      = System.Windows.Controls.ComboBox;
using ContextMenu   = System.Windows.Controls.ContextMenu;
using MenuItem      = System.Windows.Controls.MenuItem;
using Orientation   = System.Windows.Controls.Orientation;
using Point         = System.Windows.Point;
using Primitives    = System.Windows.Controls.Primitives;
using Rectangle     = System.Windows.Shapes.Rectangle;
using StackPanel    = System.Windows.Controls.StackPanel;
using TextBlock     = System.Windows.Controls.TextBlock;

namespace TorraRa.Wpf.Controls;

public sealed class InlineNarrativeTypePicker : InlineControl
{
    private readonly ContextMenu    _picker;
    private Narrative?              _narrative;
    /// <summary>
    /// Set by a menu item click that arrives while the menu is still open and consumed in
    /// Picker_Closed; a click that arrives after the menu has closed raises TypeChosen itself.
    /// Either way TypeChosen fires once, and only when a category was picked.
    /// </summary>
    private bool                    _typeChosen;

    public InlineNarrativeTypePicker()
    {
        Margin = new Thickness(0, 0, 5, 0);

        // A custom placement offset of (0, minus the popup height) from the target's top-left
        // corner puts the menu's bottom edge on the control's top, so it opens upward.
        _picker = new ContextMenu { Placement = Primitives.PlacementMode.Custom
                                  , CustomPopupPlacementCallback = (popupSize, _, _) => 
                                    [
                                        new Primitives.CustomPopupPlacement(new Point(0, -popupSize.Height), Primitives.PopupPrimaryAxis.Vertical)
                                    ]};

        _picker.Closed      += Picker_Closed;
        ContextMenu          = _picker;

        MouseEnter              += (_, _) => UpdateUnderline();
        MouseLeave              += (_, _) => UpdateUnderline();

        GotKeyboardFocus        += (_, _) => UpdateUnderline();
        LostKeyboardFocus       += (_, _) => UpdateUnderline();

        PreviewMouseLeftButtonDown += (_, e) => e.Handled = true;

        PreviewMouseLeftButtonUp += (_, e) =>
        {
            e.Handled = true;
            // Takes focus before opening the menu. Picker_Closed gives focus back here when no
            // type was picked.
            Focus();

            Activate();
        };

        // Runs while no narrative is set, giving the label "[Not Set]:".
        UpdateFromNarrative();
    }

    public Narrative? Narrative
    {
        get => _narrative;
        set
        {
            // Assigning the same instance again returns early, so the handler is never attached
            // twice.
            if (_narrative == value)
                return;

            // Detaches from the old narrative so its later changes no longer update this control.
            if (_narrative is not null)
                _narrative.PropertyChanged -= Narrative_PropertyChanged;

            _narrative = value;

            if (_narrative is not null)
                _narrative.PropertyChanged += Narrative_PropertyChanged;

            UpdateFromNarrative();
        }
    }

    public event EventHandler? TypeChosen;
    public event EventHandler? EditTypesRequested;

    public override void Activate()
    {
        FillPicker();

        _picker.PlacementTarget = this;
        _picker.IsOpen = true;
    }

    private void Narrative_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null property name means every property may have changed, so it is treated like a type
        // change.
        if (e.PropertyName is null or nameof(Narrative.NarrativeType))
            UpdateFromNarrative();
    }

    private void UpdateFromNarrative()
    {
        Text        = $"{_narrative?.NarrativeTypeName ?? "[Not Set]"}:";
        // Falls back to black when the converter returns no brush.
        Foreground  = BrushFor(_narrative?.NarrativeType);
    }

    private static System.Windows.Media.Brush BrushFor(NarrativeType? type) =>
        ColorInfoToBrushConverter.Convert(type?.ColorInfo) ?? Brushes.Black;

    private void UpdateUnderline()
    {
        TextDecorations = IsMouseOver || IsKeyboardFocused ? System.Windows.TextDecorations.Underline : null;
    }

    private void FillPicker()
    {
        // The menu is rebuilt on every Activate, so the items and the check mark match the current
        // types and selection.
        _picker.Items.Clear();

        var current = _narrative?.NarrativeType;

        // With no narrative or no context the loop adds nothing, and the menu holds only the edit
        // entry.
        foreach (var type in _narrative?.Context?.NarrativeTypes ?? [])
        {
            var brush   = BrushFor(type);
            var label   = new StackPanel { Orientation = Orientation.Horizontal };

            label.Children.Add(new Rectangle { Width = 12, Height = 12, Fill = brush, RadiusX = 2, RadiusY = 2, Margin = new Thickness(0, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center });
            label.Children.Add(new TextBlock { Text = type.Name, Foreground = brush});

            var item    = new MenuItem { Header = label, IsChecked = type == current };

            item.Click += (_, _) =>
            {
                // The narrative may have been cleared or replaced after the menu was built, and
                // the handler reads the current field.
                if (_narrative is null)
                    return;

                _narrative.NarrativeType = type;

                // The click may arrive after the menu has already closed.
                if (_picker.IsOpen)
                    _typeChosen = true;
                else
                    TypeChosen?.Invoke(this, EventArgs.Empty);
            };

            _picker.Items.Add(item);
        }

        // The separator is added only when there are type items to separate from the edit entry.
        if (_picker.Items.Count > 0)
            _picker.Items.Add(new System.Windows.Controls.Separator());

        var editItem    = new MenuItem { Header = "Edit Narrative Types..." };
        editItem.Click  += (_, _) => EditTypesRequested?.Invoke(this, EventArgs.Empty);
        _picker.Items.Add(editItem);
    }

    private void Picker_Closed(object sender, System.Windows.RoutedEventArgs e)
    {
        // Raises the TypeChosen that a click deferred while the menu was still open, then resets
        // the flag for the next opening.
        if (_typeChosen)
        {
            _typeChosen = false;
            TypeChosen?.Invoke(this, EventArgs.Empty);
        }
        else if (!_picker.IsOpen)
        {
            // The menu closed without a choice, so focus returns to the picker.
            Focus();
        }
    }
}
