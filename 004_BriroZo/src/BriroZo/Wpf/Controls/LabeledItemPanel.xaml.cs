/*
 * Lays out a two-column form. Each element in LabeledItems goes in the field column, and if its
 * Label attached property is non-null, a ContentPresenter showing that label sits in a label
 * column to its left. Label presenters are cached per field in a weak table, so rebuilds reuse
 * them and they go away with their field. Collection changes mark the visual children dirty, and
 * MeasureOverride rebuilds Children before measuring. MeasureOverride computes the column widths
 * that ArrangeOverride then uses to stack rows top to bottom with FieldSpacing between them.
 */
using BriroZo.Wpf.Attributes;

using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using static System.Math;

namespace BriroZo.Wpf.Controls;

[ContentProperty(nameof(LabeledItems))]
public class LabeledItemPanel : Panel
{
    /// <summary>
    /// Keys are held weakly, so an entry lives only as long as its field. CleanChildren drops the
    /// entry for any field whose label is null.
    /// </summary>
    private static readonly ConditionalWeakTable<FrameworkElement, ContentPresenter> LabelCache = new();

    /// <summary>
    /// The default is an empty string, not null, so HasLabel treats every element as labeled until
    /// its label is set to null. AffectsParentMeasure makes a label change remeasure the panel,
    /// where MeasureOverride notices a labeled field without a cached presenter and rebuilds
    /// Children.
    /// </summary>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached(
        "Label",
        typeof(object),
        typeof(LabeledItemPanel),
        new FrameworkPropertyMetadata(
            string.Empty,
            FrameworkPropertyMetadataOptions.AffectsParentMeasure));

    /// <summary>This setter needs to be here for xaml parsers to be okay with using the Label attached property in xaml...</summary>
    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static object? GetLabel(FrameworkElement frameworkElement)
        => frameworkElement.GetValue(LabelProperty);

    /// <summary>This setter needs to be here for xaml parsers to be okay with using the Label attached property in xaml...</summary>
    public static void SetLabel(FrameworkElement frameworkElement, object? label)
        => frameworkElement.SetValue(LabelProperty, label);

    /// <summary>Tests to see if the Label attached property has been set.</summary>
    public static bool HasLabel(FrameworkElement frameworkElement)
        => frameworkElement.GetValue(LabelProperty) != null;

    /// <summary>Removes the label when noLabel is true.</summary>
    public static void SetNoLabel(FrameworkElement frameworkElement, bool noLabel)
    {
        // Passing false does nothing; it never restores an earlier label.
        if(noLabel) SetLabel(frameworkElement, null);
    }

    public static readonly DependencyProperty FieldSpacingProperty = DependencyProperty.RegisterAttached(
        "FieldSpacing",
        typeof(double),
        typeof(LabeledItemPanel),
        new FrameworkPropertyMetadata(6.0,
            FrameworkPropertyMetadataOptions.Inherits |
            FrameworkPropertyMetadataOptions.AffectsMeasure));

    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static double GetFieldSpacing(FrameworkElement item) => (double)item.GetValue(FieldSpacingProperty);
    public static void SetFieldSpacing(FrameworkElement item, double value) => item.SetValue(FieldSpacingProperty, (double)value);
    public double FieldSpacing { get => GetFieldSpacing(this); set => SetFieldSpacing(this, (double)value); }

    /// <summary>
    /// Shares TextBlock's inheritable Foreground, so a brush set on the panel flows down into text
    /// inside fields and labels.
    /// </summary>
    public static readonly DependencyProperty ForegroundProperty = TextBlock.ForegroundProperty.AddOwner(
        typeof(LabeledItemPanel));

    public Brush Foreground { get => (Brush)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }

	/// <summary>
	/// Each label presenter reads this value from its own field, so a field or any ancestor can
	/// override the brush for individual labels.
	/// </summary>
	public static readonly DependencyProperty LabelForegroundProperty = DependencyProperty.RegisterAttached("LabelForeground", typeof(Brush), typeof(LabeledItemPanel), new FrameworkPropertyMetadata(SystemColors.ControlTextBrush, FrameworkPropertyMetadataOptions.Inherits));
	[AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
	public static Brush GetLabelForeground(FrameworkElement item) => (Brush)item.GetValue(LabelForegroundProperty);
	public static void SetLabelForeground(FrameworkElement item, Brush value) => item.SetValue(LabelForegroundProperty, value);
	public Brush LabelForeground { get => GetLabelForeground(this); set => SetLabelForeground(this, value); }

	public static readonly DependencyProperty LabelSpacingProperty = DependencyProperty.RegisterAttached(
	  "LabelSpacing",
	  typeof(double),
	  typeof(LabeledItemPanel),
	  new FrameworkPropertyMetadata(
		  4.0,
		  FrameworkPropertyMetadataOptions.Inherits |
		  FrameworkPropertyMetadataOptions.AffectsMeasure));

	[AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
	public static double GetLabelSpacing(FrameworkElement item) => (double)item.GetValue(LabelSpacingProperty);
	public static void SetLabelSpacing(FrameworkElement item, double value) => item.SetValue(LabelSpacingProperty, (double)value);
	public double LabelSpacing { get => GetLabelSpacing(this); set => SetLabelSpacing(this, (double)value); }

	public static readonly DependencyProperty MinFieldWidthProperty = DependencyProperty.Register(
	   "MinFieldWidth",
	   typeof(double),
	   typeof(LabeledItemPanel),
	   new FrameworkPropertyMetadata(
		   0.0),
		 Validate_MinFieldWidth);
    /// <summary>
    /// Rejects negative values with an exception on set. NaN also fails, because every comparison
    /// with NaN is false.
    /// </summary>
    private static bool Validate_MinFieldWidth(object value) => (double)value >= 0;
    public double MinFieldWidth { get => (double)GetValue(MinFieldWidthProperty); set => SetValue(MinFieldWidthProperty, value); }

    /// <summary>
    /// Only affects arrange: when true, the last non-collapsed labeled field and its label stretch
    /// down to the bottom of the panel.
    /// </summary>
    public static readonly DependencyProperty LastChildFillProperty = DependencyProperty.Register(
        "LastChildFill",
        typeof(bool),
        typeof(LabeledItemPanel),
        new FrameworkPropertyMetadata(
            false,
            FrameworkPropertyMetadataOptions.AffectsArrange));

    public bool LastChildFill { get => (bool)GetValue(LastChildFillProperty); set => SetValue(LastChildFillProperty, value); }

    public static readonly DependencyProperty HorizontalLabelAlignmentProperty = DependencyProperty.RegisterAttached(
        "HorizontalLabelAlignment",
        typeof(HorizontalAlignment),
        typeof(LabeledItemPanel),
        new FrameworkPropertyMetadata(
            HorizontalAlignment.Right,
            FrameworkPropertyMetadataOptions.Inherits |
            FrameworkPropertyMetadataOptions.AffectsParentArrange));
    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static HorizontalAlignment GetHorizontalLabelAlignment(FrameworkElement item) => (HorizontalAlignment)item.GetValue(HorizontalLabelAlignmentProperty);
    public static void SetHorizontalLabelAlignment(FrameworkElement item, HorizontalAlignment value) => item.SetValue(HorizontalLabelAlignmentProperty, value);
    public HorizontalAlignment HorizontalLabelAlignment { get => GetHorizontalLabelAlignment(this); set => SetHorizontalLabelAlignment(this, value); }

    public static readonly DependencyProperty VerticalLabelAlignmentProperty = DependencyProperty.RegisterAttached(
        "VerticalLabelAlignment",
        typeof(VerticalAlignment),
        typeof(LabeledItemPanel),
        new FrameworkPropertyMetadata(
            VerticalAlignment.Top,
            FrameworkPropertyMetadataOptions.Inherits |
            FrameworkPropertyMetadataOptions.AffectsParentArrange));
    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static VerticalAlignment GetVerticalLabelAlignment(FrameworkElement item) => (VerticalAlignment)item.GetValue(VerticalLabelAlignmentProperty);
    public static void SetVerticalLabelAlignment(FrameworkElement item, VerticalAlignment value) => item.SetValue(VerticalLabelAlignmentProperty, value);
    public VerticalAlignment VerticalLabelAlignment { get => GetVerticalLabelAlignment(this); set => SetVerticalLabelAlignment(this, value); }

    /// <summary>
    /// Runs once per field, as the create callback for LabelCache. It ties the presenter's content,
    /// foreground, alignments and visibility to the field's values, so a collapsed field also hides
    /// its label.
    /// </summary>
    private ContentPresenter CreateLabel(FrameworkElement field)
    {
        var labelPresenter = new ContentPresenter();
        labelPresenter.SetBinding(ContentPresenter.ContentProperty, field, LabelProperty);
        labelPresenter.SetBinding(TextBlock.ForegroundProperty, field, LabelForegroundProperty);
        labelPresenter.SetBinding(HorizontalAlignmentProperty, field, HorizontalLabelAlignmentProperty);
        labelPresenter.SetBinding(VerticalAlignmentProperty, field, VerticalLabelAlignmentProperty);
        labelPresenter.SetBinding(VisibilityProperty, field, VisibilityProperty);
        return labelPresenter;
    }

    /// <summary>
    /// Starts true so that the first measure builds Children.
    /// </summary>
    private bool childrenDirty = true;
    /// <summary>
    /// Fields are mirrored into Children at once, but labels are not added here. The flag makes the
    /// next measure rebuild the full field-then-label order.
    /// </summary>
    private void LabeledItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        childrenDirty = true;
        InvalidateMeasure();

        // Stop tracking any deleted items, and allow them to be GC'd (assuming there's nothing else tracking them).
        foreach(FrameworkElement deletedField in e.OldItems?.OfType<FrameworkElement>() ?? [])
            Children.Remove(deletedField);
        foreach(FrameworkElement newField in e.NewItems?.OfType<FrameworkElement>() ?? [])
        {
            Children.Add(newField);
            if(newField is TextBox textField && textField.MinLines > 1) Hacks.FixInitialMinLinesLayoutIssue(textField);
        }
    }

    /// <summary>
    /// This is the content property, so XAML child elements land here and never directly in
    /// Children.
    /// </summary>
    public ObservableCollection<FrameworkElement> LabeledItems { get; } = [];
    /// <summary>
    /// Set by MeasureOverride and read back by ArrangeOverride.
    /// </summary>
    double labelColWidth, fieldColWidth;

    public LabeledItemPanel()
    {
        // Subscribes before any items can be added, so items added by the other constructors reach
        // Children.
        LabeledItems.CollectionChanged += LabeledItems_CollectionChanged;
    }
    /// <summary>
    /// The cast sends the call to the IEnumerable overload; passing the array as is would bind back
    /// to this same params constructor.
    /// </summary>
    public LabeledItemPanel(params FrameworkElement[] labeledItems) : this((IEnumerable<FrameworkElement>)labeledItems) { }
    public LabeledItemPanel(IEnumerable<FrameworkElement> labeledItems) : this()
    {
        LabeledItems.AddMany(labeledItems);
    }

	/// <summary>
	/// Rebuilds Children as field, then label, for each item in collection order. Presenters come
	/// from the cache, so a field keeps the same label element across rebuilds.
	/// </summary>
	private void CleanChildren()
    {
		Children.Clear();
		foreach(FrameworkElement field in LabeledItems)
		{
			Children.Add(field);
			if(field is TextBox textField && textField.MinLines > 1) Hacks.FixInitialMinLinesLayoutIssue(textField);

			if(HasLabel(field))
			{
				var labelPresenter = LabelCache.GetValue(field, CreateLabel);
				Children.Add(labelPresenter);
			}
			else
			{
                LabelCache.Remove(field);
			}
		}

        childrenDirty = false;
	}

	protected override Size MeasureOverride(Size availableSize)
	{
        labelColWidth = 0.0;
        fieldColWidth = 0.0;

        // Also rebuilds when a field gained a label since the last rebuild, since that changes no
        // collection and does not set childrenDirty.
        if(childrenDirty || LabeledItems.Any(f => HasLabel(f) && !LabelCache.TryGetValue(f, out _))) CleanChildren();

        if(LabeledItems.Count == 0) return Size.Empty;

		// A lazy query that is enumerated three times below. Only fields that have a cache entry
		// yield a presenter.
		var labels = LabeledItems
			.Select(f => LabelCache.GetValueIfExists(f))
			.OfType<ContentPresenter>();

		// Labels are measured with the full available size before any field is measured.
		labels.ForEach(label => label.Measure(availableSize));
		labelColWidth = labels.Any() ? labels.Max(label => label.DesiredSize.Width) : 0.0;

		// Seeds the height with the gaps between rows: n items give n-1 gaps, so 4 items at the
		// default 6 reserve 18.
		double minHeight = (LabeledItems.Count-1) * FieldSpacing;

        // Fields get the width left after the label column and its spacing, for example 300 - 80 -
        // 4 = 216. The reserved gaps are taken out of the height first.
        Size remainingSize = new(
            Max(availableSize.Width - labelColWidth - LabelSpacing, 0.0),
            Max(availableSize.Height - minHeight, 0.0));

        foreach(FrameworkElement field in LabeledItems)
        {
            field.Measure(remainingSize);

            // Each later field is offered only the height the earlier ones left.
            remainingSize.Height-= field.DesiredSize.Height;
            fieldColWidth = Max(fieldColWidth, field.DesiredSize.Width);

			double maxHeight = field.DesiredSize.Height;

			if(HasLabel(field))
			{
				// The label was already measured above, so its DesiredSize is current. The row
				// height is the taller of the label and the field.
				var labelPresenter = LabelCache.GetValue(field, CreateLabel);
				maxHeight = Max(maxHeight, labelPresenter.DesiredSize.Height);
			}

			// Including the spacing, along with the height.
			minHeight += maxHeight;
		}


		// MinFieldWidth only raises the reported width; fields were measured against remainingSize
		// regardless.
		fieldColWidth = Max(fieldColWidth, MinFieldWidth);

		// For example, an 80-wide label column, spacing 4, a widest field of 150 and MinFieldWidth
		// 200 give 80 + 4 + 200 = 284.
		return new(
            labelColWidth + LabelSpacing + fieldColWidth,
            minHeight);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        double y = 0;

        // Collapsed fields take no row and no spacing here, while Hidden ones still take space.
        var unhiddenFields = LabeledItems.Where(field => field.Visibility != Visibility.Collapsed);

        var lastVisibleField = unhiddenFields.LastOrDefault();

        foreach(FrameworkElement field in unhiddenFields)
        {
            bool shouldFill = LastChildFill && ReferenceEquals(field, lastVisibleField);


            // Unlabeled fields span both columns at their desired height and ignore LastChildFill.
            if(!HasLabel(field))
            {
                Rect fullRect = new(
                    0.0,
                    y,
                    finalSize.Width,
                    field.DesiredSize.Height);
                field.Arrange(fullRect);

                y += field.DesiredSize.Height + FieldSpacing;
                continue;
            }

            // Measure normally created the presenter already. GetOrCreateValue would otherwise
            // make a new, unbound ContentPresenter.
            var labelPresenter = (UIElement)LabelCache.GetOrCreateValue(field);

            var maxHeight = Max(labelPresenter.DesiredSize.Height, field.DesiredSize.Height);
		
            var xf = labelColWidth + LabelSpacing;

            // For example, a final width of 300 with xf = 84 leaves 216. A larger MinFieldWidth
            // overrides this and can extend past the panel's width.
            double fieldWidth = finalSize.Width - xf;
            if(MinFieldWidth > 0 && fieldWidth < MinFieldWidth) fieldWidth = MinFieldWidth;

            // The filling row takes whatever height is left, clamped at zero: with a final height
            // of 400 and y = 250, the label and field both get 150.
            var height = shouldFill ? Max(finalSize.Height - y, 0) : maxHeight;


            Rect labelRect = new(
                0.0,
                y,
                labelColWidth,
                height);
			labelPresenter.Arrange(labelRect);

			Rect fieldRect = new(
                xf,
                y,
                fieldWidth,
                height);
			field.Arrange(fieldRect);
			
            // Advances by the row's natural height, not the fill height. This only differs for the
            // filling row, which should be the last one arranged.
            y += maxHeight + FieldSpacing;
        }

        return finalSize;
    }

	public LabeledItemPanel AddLabeledItem(string label, string value)
	{
        // A null value adds nothing. This overload wraps the text in a wrapping TextBlock and,
        // like the other, returns the panel for chaining.
        if(value == null) return this;
		TextBlock block = new() { Text = value, TextWrapping=TextWrapping.Wrap };
		return AddLabeledItem(label, block);
	}

	public LabeledItemPanel AddLabeledItem(string label, FrameworkElement? labeledItem)
    {
        // A null element is ignored, so calls can be chained without checking each item first.
        if(labeledItem == null) return this;
        LabeledItems.Add(labeledItem.WithLabel(label));
        return this;
    }
}
