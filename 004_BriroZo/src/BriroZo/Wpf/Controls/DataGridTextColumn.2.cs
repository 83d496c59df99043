/*
 * Extends the stock text column with column-level alignment and margin for cells, a header
 * fallback from the binding path, and an optional per-row foreground binding. Display TextBlocks
 * all bind their Style to one private property holding a style built on ElementStyle;
 * UpdateTextStyle rebuilds that style when the foreground binding, its selection rule or
 * ElementStyle changes, and republishes it so cells bound to it follow. Editing TextBoxes get the
 * foreground binding directly, without the selection rules.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BriroZo.Wpf.Controls;

public class DataGridTextColumn : System.Windows.Controls.DataGridTextColumn
{
    public static readonly DependencyProperty HorizontalHeaderAlignmentProperty = DataGridColumnHelper.HorizontalHeaderAlignmentProperty.AddOwner(
        typeof(DataGridTextColumn)
    );

    public static readonly DependencyProperty VerticalHeaderAlignmentProperty = DataGridColumnHelper.VerticalHeaderAlignmentProperty.AddOwner(
         typeof(DataGridTextColumn)
    );

    public static readonly DependencyProperty HorizontalAlignmentProperty = FrameworkElement.HorizontalAlignmentProperty.AddOwner(
        typeof(DataGridTextColumn),
        new PropertyMetadata(HorizontalAlignment.Stretch)
    );

    public static readonly DependencyProperty VerticalAlignmentProperty = FrameworkElement.VerticalAlignmentProperty.AddOwner(
        typeof(DataGridTextColumn),
        new PropertyMetadata(VerticalAlignment.Center)
    );

    /// <summary>
    /// Margin bound onto each display TextBlock; defaults to 5 on the left and right and 0 above
    /// and below.
    /// </summary>
    public static readonly DependencyProperty MarginProperty =
        FrameworkElement.MarginProperty.AddOwner(
            typeof(DataGridTextColumn),
            new PropertyMetadata(
                 new Thickness(5.0, 0.0, 5.0, 0.0)
            )
    );

    /// <summary>
    /// Source for the cell foreground; while null the style sets no foreground at all.
    /// </summary>
    private BindingBase _foregroundBinding;
    /// <summary>
    /// The one Setter built from _foregroundBinding, kept so UpdateTextStyle can remove it before
    /// making a replacement; the same instance sits either in the style's setters or in both
    /// triggers.
    /// </summary>
    private Setter _foregroundSetter;
    /// <summary>
    /// When true the foreground applies in every row state; when false, UpdateTextStyle's triggers
    /// leave a selected row's text alone while the grid has keyboard focus.
    /// </summary>
    private bool _foregroundBindingIgnoresSelection = false;
    /// <summary>
    /// One style shared by all display cells; cells bind to it through TextStyleProperty, so a
    /// rebuilt style reaches cells already generated.
    /// </summary>
    private Style _textStyle = new Style();
    /// <summary>
    /// Private dependency property used only as a binding source for each display cell's Style;
    /// assigning it a new style pushes that style to every cell bound to it.
    /// </summary>
    private static readonly DependencyProperty TextStyleProperty = DependencyProperty.Register(
        "TextStyle", typeof(Style), typeof(DataGridTextColumn), new PropertyMetadata(null));
    // Store these so they can be removed when the selection-related values change.
    private List<TriggerBase> _foregroundDataTriggers = new List<TriggerBase>();

    public DataGridTextColumn()
    {
        HeaderStyle = this.GetDefaultHeaderStyle();
        // Published at once so cells generated before any foreground setting still have a style to
        // bind to.
        SetValue(TextStyleProperty, _textStyle);
    }
    protected override FrameworkElement GenerateElement(DataGridCell cell, Object dataItem)
    {
        var target = (TextBlock)base.GenerateElement(cell, dataItem);
        target.SetBinding(HorizontalAlignmentProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);
        target.SetBinding(VerticalAlignmentProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);
        target.SetBinding(MarginProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);
        // Display cells bind to the shared style, so foreground changes made in UpdateTextStyle apply
        // without regenerating cells.
        if (_textStyle.BasedOn != ElementStyle)
        {
            // ElementStyle may have been replaced since the style was built; rebuilding here lets
            // new cells inherit the current one.
            UpdateTextStyle();
        }
        target.SetBinding(FrameworkElement.StyleProperty, new Binding { Source = this, Path = new PropertyPath(TextStyleProperty) });
        // Set as a local value, so it overrides any TextTrimming coming from the style or
        // ElementStyle.
        target.TextTrimming = TextTrimming.CharacterEllipsis;
        return target;
    }
    protected override FrameworkElement GenerateEditingElement(DataGridCell cell, Object dataItem)
    {
        var target = (TextBox)base.GenerateEditingElement(cell, dataItem);
        target.SetBinding(HorizontalAlignmentProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);
        target.SetBinding(VerticalAlignmentProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged, null, null);
        // TextBlock.ForegroundProperty and TextBox's Foreground are the same shared identifier, so
        // this colours the editor; no selection triggers apply here.
        if (ForegroundBinding != null)
            target.SetBinding(TextBlock.ForegroundProperty, ForegroundBinding);
        return target;
    }
    public HorizontalAlignment HorizontalHeaderAlignment
    {
        get { return (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty); }
        set { SetValue(HorizontalHeaderAlignmentProperty, value); }
    }
    public VerticalAlignment VerticalHeaderAlignment
    {
        get { return (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty); }
        set { SetValue(VerticalHeaderAlignmentProperty, value); }
    }
    public HorizontalAlignment HorizontalAlignment
    {
        get { return (HorizontalAlignment)GetValue(HorizontalAlignmentProperty); }
        set { SetValue(HorizontalAlignmentProperty, value); }
    }
    public VerticalAlignment VerticalAlignment
    {
        get { return (VerticalAlignment)GetValue(VerticalAlignmentProperty); }
        set { SetValue(VerticalAlignmentProperty, value); }
    }
    public Thickness Margin
    {
        get { return (Thickness)GetValue(MarginProperty); }
        set { SetValue(MarginProperty, value); }
    }
    /// <summary>
    /// Alias of Binding, so setting it also runs the header fallback.
    /// </summary>
    public BindingBase TextBinding
    {
        get { return Binding; }
        set
        {
            Binding = value;
        }
    }
    public override BindingBase Binding
    {
        get
        {
            return base.Binding;
        }
        set
        {
            base.Binding = value;
            this.InitHeader();
        }
    }
    public BindingBase ForegroundBinding
    {
        get => _foregroundBinding;
        set
        {
            // Reference comparison: assigning the same binding object does nothing, while an
            // equivalent new Binding still rebuilds the style.
            if (_foregroundBinding == value)
            {
                return;
            }
            _foregroundBinding = value;
            UpdateTextStyle();
        }
    }
    public bool ForegroundBindingIgnoresSelection
    {
        get => _foregroundBindingIgnoresSelection;
        set
        {
            if (_foregroundBindingIgnoresSelection == value)
            {
                return;
            }
            _foregroundBindingIgnoresSelection = value;
            UpdateTextStyle();
        }
    }
    private void UpdateTextStyle()
    {
        // A style applied to elements is sealed and takes no new setters or triggers, and a style
        // built on an outdated ElementStyle would miss its changes; either case starts a new
        // TextBlock style based on the current ElementStyle.
        if (_textStyle.IsSealed || _textStyle.BasedOn != ElementStyle)
        {
            _textStyle = new Style(typeof(TextBlock), ElementStyle);
        }
        // Get rid of all previous stuff based on the old foreground binding.
        if (_foregroundSetter != null)
        {
            // On a freshly built style these removals find nothing; they matter when the existing
            // unsealed style is reused.
            _textStyle.Setters.Remove(_foregroundSetter);
        }
        foreach (var t in _foregroundDataTriggers)
        {
            _textStyle.Triggers.Remove(t);
        }
        _foregroundDataTriggers.Clear();
        // If there's no foreground binding at all, we're done.
        _foregroundSetter = _foregroundBinding is null
                                  ? null
                                  : new Setter(TextBlock.ForegroundProperty, _foregroundBinding);
        // Still republished, so cells pick up a rebuilt style even when there is no foreground.
        if (_foregroundSetter is null)
        {
            SetValue(TextStyleProperty, _textStyle);
            return;
        }
        // If the foreground is supposed to ignore selection, that's easy.
        if (ForegroundBindingIgnoresSelection)
        {
            // A plain setter applies the binding whatever the row's selection or focus state.
            _textStyle.Setters.Add(_foregroundSetter);
        }
        else
        {
            // We need to enforce the following precedence order:
            //  1) If the cell is selected and the grid has focus, text keeps its default color
            //      (selected row and keyboard focus within the grid)
            //  2) If the cell is not selected, text is whatever the foreground binding
            //     says to be
            //  3) If the cell is selected but the grid doesn't have focus, text is also
            //     whatever the foreground binding says to be
            //      (grid not keyboard focus within)
            _foregroundDataTriggers.Add(new MultiDataTrigger
            {
                Conditions =
                    {
                        new Condition(new Binding {
                            Path = new PropertyPath(DataGridRow.IsSelectedProperty),
                            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) {
                                AncestorType = typeof(DataGridRow)
                            }
                        }, true),
                        new Condition(new Binding {
                            Path = new PropertyPath(UIElement.IsKeyboardFocusWithinProperty),
                            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) {
                                AncestorType = typeof(DataGrid)
                            }
                        }, false)
                    },
                Setters =
                    {
                        _foregroundSetter
                    }
            });
            // Covers an unselected row (case 2); the MultiDataTrigger above covers case 3. Case 1
            // matches neither trigger, so text falls back to ElementStyle or the inherited
            // foreground. Example: selected row in a focused grid gives IsSelected true and
            // IsKeyboardFocusWithin true, so no setter fires.
            _foregroundDataTriggers.Add(new DataTrigger
            {
                Binding = new Binding
                {
                    Path = new PropertyPath(DataGridRow.IsSelectedProperty),
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) {
                        AncestorType = typeof(DataGridRow)
                    }
                },
                Value = false,
                Setters =
                    {
                        _foregroundSetter
                    }
            });
            // Added only after both are built, and kept in _foregroundDataTriggers so the next
            // call can take them back out.
            foreach (var t in _foregroundDataTriggers)
            {
                _textStyle.Triggers.Add(t);
            }
        }
        // Republishing hands the style to every display cell whose Style is bound to
        // TextStyleProperty.
        SetValue(TextStyleProperty, _textStyle);
    }
}
