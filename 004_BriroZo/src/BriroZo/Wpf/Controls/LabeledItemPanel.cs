/*
 * Lays out the elements in LabeledItems as a vertical list of rows, with a label column on the
 * left and a field column on the right. Any item whose attached Label is not null gets a
 * ContentPresenter bound to that item's label properties. The presenter is kept in a static weak
 * table keyed by the item. CleanChildren rebuilds the visual Children from LabeledItems in
 * field-then-label order whenever the list has changed or a labeled item's presenter is missing.
 * MeasureOverride first finds the widest label, then stacks the fields in the remaining width.
 * ArrangeOverride places each visible row using the column widths saved during measure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Collections.Specialized;

using BriroZo.Wpf;
using System.Runtime.CompilerServices;

namespace BriroZo.Wpf.Controls
{
    /// <summary>A reusable panel for displaying a grid of "labeled items".  These are controls paired with text
    /// labels, often somewhat of a uniform size.  The label is drawn to the left when possible
    /// <p>Useful for "attribute" lists, input forms, etc.</p></summary>
    [ContentProperty(nameof(LabeledItems))]
    public class LabeledItemPanel : Panel
    {
        /// <summary>
        /// The other constructors chain to this one, so items they add still reach the
        /// collection-changed handler.
        /// </summary>
        public LabeledItemPanel() => LabeledItems.CollectionChanged += LabeledItems_CollectionChanged;
        /// <summary>
        /// The cast selects the IEnumerable overload instead of calling this same params
        /// constructor again.
        /// </summary>
        public LabeledItemPanel(params FrameworkElement[] labeledItems) : this((IEnumerable<FrameworkElement>)labeledItems) { }
        public LabeledItemPanel(IEnumerable<FrameworkElement> labeledItems) : this() => LabeledItems.AddMany(labeledItems);

        public ObservableCollection<FrameworkElement> LabeledItems { get; } = [];

        /// <summary>
        /// The default is string.Empty, not null, so every item counts as labeled until its Label
        /// is set to null explicitly. AffectsParentMeasure makes a label change remeasure the
        /// panel, and the measure then rebuilds Children if a presenter is missing.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.RegisterAttached
            (nameof(Label), typeof(object), typeof(LabeledItemPanel)
            , new FrameworkPropertyMetadata(defaultValue:string.Empty, FrameworkPropertyMetadataOptions.AffectsParentMeasure)
            );
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetLabel(FrameworkElement frameworkElement) => frameworkElement.GetValue(LabelProperty);
        public static void SetLabel(FrameworkElement frameworkElement, object label) => frameworkElement.SetValue(LabelProperty, label);
        public static bool HasLabel(FrameworkElement frameworkElement) => frameworkElement.GetValue(LabelProperty) != null;
        /// <summary>
        /// Passing false does nothing; it does not restore a label that was removed earlier.
        /// </summary>
        public static void SetNoLabel(FrameworkElement frameworkElement, bool noLabel) { if (noLabel) SetLabel(frameworkElement, null); }


        /// <summary>
        /// Sets the vertical gap between rows, 6 by default. Because it inherits, items can read
        /// the value set on the panel.
        /// </summary>
        public static readonly DependencyProperty FieldSpacingProperty =
            DependencyProperty.RegisterAttached
            (nameof(FieldSpacing), typeof(double), typeof(LabeledItemPanel)
            , new FrameworkPropertyMetadata(6.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.Inherits)
            );
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetFieldSpacing(FrameworkElement item) => (double)item.GetValue(FieldSpacingProperty);
        public static void SetFieldSpacing(FrameworkElement item, double value) => item.SetValue(FieldSpacingProperty, value);
        public double FieldSpacing
        {
            get => GetFieldSpacing(this);
            set => SetFieldSpacing(this, value);
        }


        /// <summary>
        /// Reuses TextBlock's Foreground property identifier instead of registering a new property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            TextBlock.ForegroundProperty.AddOwner(typeof(LabeledItemPanel));
        public Brush Foreground
        {
            get => (Brush)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        /// <summary>
        /// Each label presenter binds its TextBlock.Foreground to this property. The default is the
        /// system control-text brush.
        /// </summary>
        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.RegisterAttached
            (nameof(LabelForeground), typeof(Brush), typeof(LabeledItemPanel)
            , new FrameworkPropertyMetadata(SystemColors.ControlTextBrush, FrameworkPropertyMetadataOptions.Inherits)
            );
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetLabelForeground(FrameworkElement item) => (Brush)item.GetValue(LabelForegroundProperty);
        public static void SetLabelForeground(FrameworkElement item, Brush value) => item.SetValue(LabelForegroundProperty, value);
        public Brush LabelForeground
        {
            get => GetLabelForeground(this);
            set => SetLabelForeground(this, value);
        }


        /// <summary>
        /// Sets the horizontal gap between the label column and the field column, 4 by default.
        /// </summary>
        public static readonly DependencyProperty LabelSpacingProperty =
            DependencyProperty.RegisterAttached
            (nameof(LabelSpacing), typeof(double), typeof(LabeledItemPanel)
            , new FrameworkPropertyMetadata(4.0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.Inherits));
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetLabelSpacing(FrameworkElement item) => (double)item.GetValue(LabelSpacingProperty);
        public static void SetLabelSpacing(FrameworkElement item, double value) => item.SetValue(LabelSpacingProperty, value);
        public double LabelSpacing
        {
            get => GetLabelSpacing(this);
            set => SetLabelSpacing(this, value);
        }

        public static readonly DependencyProperty MinFieldWidthProperty =
            DependencyProperty.Register
            (nameof(MinFieldWidth), typeof(double), typeof(LabeledItemPanel)
            , new FrameworkPropertyMetadata(0.0), Validate_MinFieldWidth
            );
        /// <summary>
        /// The property system rejects negative widths by throwing when the value is set.
        /// </summary>
        private static bool Validate_MinFieldWidth(object value) => (double)value >= 0;
        public double MinFieldWidth
        {
            get => (double)GetValue(MinFieldWidthProperty);
            set => SetValue(MinFieldWidthProperty, value);
        }


        /// <summary>
        /// This only stretches the last visible row that has a label. A last item without a label
        /// keeps its desired height.
        /// </summary>
        public static readonly DependencyProperty LastChildFillProperty =
            DependencyProperty.Register
            (nameof(LastChildFill), typeof(bool), typeof(LabeledItemPanel)
            , new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsArrange)
            );
        public bool LastChildFill
        {
            get => (bool)GetValue(LastChildFillProperty);
            set => SetValue(LastChildFillProperty, value);
        }


        /// <summary>
        /// The default, Right, pushes each label against the field column. Labels bind to this
        /// value from their own item.
        /// </summary>
        public static readonly DependencyProperty HorizontalLabelAlignmentProperty =
            DependencyProperty.RegisterAttached
            (nameof(HorizontalLabelAlignment), typeof(HorizontalAlignment), typeof(LabeledItemPanel)
            , new FrameworkPropertyMetadata(HorizontalAlignment.Right
                , FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsParentArrange)
            );
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static HorizontalAlignment GetHorizontalLabelAlignment(FrameworkElement item) => (HorizontalAlignment)item.GetValue(HorizontalLabelAlignmentProperty);
        public static void SetHorizontalLabelAlignment(FrameworkElement item, HorizontalAlignment value) => item.SetValue(HorizontalLabelAlignmentProperty, value);
        public HorizontalAlignment HorizontalLabelAlignment
        {
            get => GetHorizontalLabelAlignment(this);
            set => SetHorizontalLabelAlignment(this, value);
        }


        public static readonly DependencyProperty VerticalLabelAlignmentProperty =
            DependencyProperty.RegisterAttached
            (nameof(VerticalLabelAlignment), typeof(VerticalAlignment), typeof(LabeledItemPanel)
            , new FrameworkPropertyMetadata(VerticalAlignment.Top
                , FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsParentArrange)
            );
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static VerticalAlignment GetVerticalLabelAlignment(FrameworkElement item) => (VerticalAlignment)item.GetValue(VerticalLabelAlignmentProperty);
        public static void SetVerticalLabelAlignment(FrameworkElement item, VerticalAlignment value) => item.SetValue(VerticalLabelAlignmentProperty, value);
        public VerticalAlignment VerticalLabelAlignment
        {
            get => GetVerticalLabelAlignment(this);
            set => SetVerticalLabelAlignment(this, value);
        }

        /// <summary>
        /// A weak table lets each presenter live only as long as its field. The table is static, so
        /// it is shared by every panel.
        /// </summary>
        private static readonly ConditionalWeakTable<FrameworkElement, ContentPresenter> LabelCache = new();
        /// <summary>
        /// Every binding takes its source from the field, so Label, colour, alignment and
        /// Visibility all follow the field. A collapsed field therefore also collapses its label.
        /// </summary>
        private ContentPresenter CreateLabel(FrameworkElement field)
        {
            // Create a label
            ContentPresenter labelPresenter = new ();
            labelPresenter.SetBinding(ContentPresenter.ContentProperty, field, LabelProperty);
            labelPresenter.SetBinding(TextBlock.ForegroundProperty, field, LabelForegroundProperty);
            labelPresenter.SetBinding(HorizontalAlignmentProperty, field, HorizontalLabelAlignmentProperty);
            labelPresenter.SetBinding(VerticalAlignmentProperty, field, VerticalLabelAlignmentProperty);
            labelPresenter.SetBinding(VisibilityProperty, field, VisibilityProperty);
            return labelPresenter;
        }
        private void CleanChildren()
        {
            // Clearing first means no element is re-added while it is still a child, since the
            // collection-changed handler has already added the fields.
            Children.Clear();
            foreach (FrameworkElement field in LabeledItems)
            {
                Children.Add(field);

                if (field is TextBox tr && tr.MinLines > 1)
                    Hacks.FixInitialMinLinesLayoutIssue(tr);

                if (HasLabel(field))
                {
                    ContentPresenter labelPresenter =
                        LabelCache.GetValue(field,CreateLabel);
                    Children.Add(labelPresenter);
                }
                else
                {
                    // Dropping the cache entry for an item without a label means a fresh presenter
                    // is created if it gets a label later.
                    LabelCache.Remove(field);
                }
            }

            childrenDirty = false;
        }

        /// <summary>
        /// This updates Children straight away so new fields become visual children, but it adds no
        /// labels. The dirty flag makes the next measure rebuild the full field-and-label order. A
        /// removed field's label stays in Children until that rebuild.
        /// </summary>
        private void LabeledItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            childrenDirty = true;
            InvalidateMeasure();

            IEnumerable<FrameworkElement> removedFieldsEnum = e.OldItems?.OfType<FrameworkElement>();
            if (removedFieldsEnum != null)
            {
                foreach (FrameworkElement field in removedFieldsEnum)
                {
                    Children.Remove(field);
                }
            }

            IEnumerable<FrameworkElement> addedFieldsEnum = e.NewItems?.OfType<FrameworkElement>();
            if (addedFieldsEnum != null)
            {
                foreach (FrameworkElement field in addedFieldsEnum)
                {
                    Children.Add(field);

                    if (field is TextBox tb && tb.MinLines > 1)
                        Hacks.FixInitialMinLinesLayoutIssue(tb);
                }
            }
        }

        /// <summary>
        /// The column widths are computed in MeasureOverride and read by ArrangeOverride, so
        /// arrange depends on a measure having run first.
        /// </summary>
        private bool childrenDirty = true;
        private double labelColWidth = 0;
        private double fieldColWidth = 0;

        protected override Size MeasureOverride(Size availableSize)
        {
            labelColWidth = 0;
            fieldColWidth = 0;

            // Rebuild also when a labeled field has no cached presenter, or its presenter is not a
            // child, for example when a Label is set after the last rebuild.
            if (childrenDirty || LabeledItems.Any(f => HasLabel(f) && !(LabelCache.TryGetValue(f, out var p) && Children.Contains(p))))
                CleanChildren();

            // With no items, the method returns before anything is measured.
            if (LabeledItems.Count == 0)
                return Size.Empty;

            // Measure the width of the widest label
            var labelPresenters
                = LabeledItems
                    .Select(f => LabelCache.GetValueIfExists(f))
                    .OfType<FrameworkElement>();
            // labelPresenters is a lazy query, so this line and the Max below each read the cache
            // again. Both reads return the same presenters.
            labelPresenters
                .ForEach(label => label.Measure(availableSize));
            labelColWidth = labelPresenters
                                .Select(label => label.DesiredSize.Width).DefaultIfEmpty(0).Max();

            // Measure heights
            double claimedHeight = (LabeledItems.Count - 1) * FieldSpacing;
            // Fields get the width that is left after the label column and the gap. For example,
            // 300 − 80 − 4 gives 216, clamped at 0.
            Size remainingSize = new(Math.Max(availableSize.Width - labelColWidth - LabelSpacing, 0),
                                         Math.Max(availableSize.Height - claimedHeight, 0));
            foreach (var field in LabeledItems)
            {
                field.Measure(remainingSize);
                Debug.Assert(field.DesiredSize.Height <= remainingSize.Height);
                // Only the field's height is taken from the height left for later fields. The
                // row's height, taken as the larger of field and label, is added to claimedHeight
                // below.
                remainingSize.Height -= field.DesiredSize.Height;
                fieldColWidth = Math.Max(fieldColWidth, field.DesiredSize.Width);

                var height = field.DesiredSize.Height;

                if (HasLabel(field))
                {
                    var labelPresenter = LabelCache.GetValue(field, CreateLabel);

                    height = Math.Max(height, labelPresenter.DesiredSize.Height);
                }

                claimedHeight += height;
            }

            // For example, with a label column of 80, LabelSpacing 4, widest field 150 and
            // MinFieldWidth 200, the desired width is 80 + 4 + 200 = 284.
            fieldColWidth = Math.Max(fieldColWidth, MinFieldWidth);

            Size desired = new (labelColWidth + LabelSpacing + fieldColWidth, claimedHeight);
            return desired;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double y = 0;
            var children = LabeledItems
                            .Where(field => field.Visibility != Visibility.Collapsed);
            // The last non-collapsed item is the one LastChildFill may stretch.
            var lastField = children.LastOrDefault();
            foreach (FrameworkElement field in children)
            {
                bool last = LastChildFill && (field == lastField);
                if (HasLabel(field) == false)
                {
                    // An unlabeled item spans the full width from x = 0 and keeps its desired
                    // height.
                    Rect fieldRect = new(0, y, finalSize.Width, field.DesiredSize.Height);
                    field.Arrange(fieldRect);
                    y += field.DesiredSize.Height;
                    y += FieldSpacing;
                }
                else
                {
                    var labelPresenter = LabelCache.GetOrCreateValue(field);

                    var height = Math.Max(labelPresenter.DesiredSize.Height, field.DesiredSize.Height);

                    var fieldX = labelColWidth + LabelSpacing;
                    var fieldWidth = finalSize.Width - fieldX;
                    // The field can be widened past the space available so that it keeps at least
                    // MinFieldWidth.
                    if (MinFieldWidth > 0 && fieldWidth < MinFieldWidth)
                        fieldWidth = MinFieldWidth;

                    // The filling row takes all the height left. For example, with
                    // finalSize.Height 200 and y at 120, the row gets 80, clamped at 0.
                    var actualHeight = last ? Math.Max(finalSize.Height - y, 0) : height;
                    var labelSize = new Rect(0, y, labelColWidth, actualHeight);
                    labelPresenter.Arrange(labelSize);
                    Rect fieldRect = new (fieldX, y, fieldWidth, actualHeight);
                    field.Arrange(fieldRect);

                    y += height;
                    y += FieldSpacing;
                }
            }

            return finalSize;
        }

        public LabeledItemPanel AddLabeledItem(string label, string value)
        {
            // A null value adds nothing and still returns the panel, so chained calls keep
            // working.
            if (value == null) return this;
            var field = new TextBlock
            {
                Text = value,
                TextWrapping = TextWrapping.Wrap,
            };
            return AddLabeledItem(label, field);
        }

        public LabeledItemPanel AddLabeledItem(string label, FrameworkElement labeledItem)
        {
            // A null element is ignored, while the label is passed through WithLabel before the
            // item is added.
            if (labeledItem == null) return this;
            LabeledItems.Add(labeledItem.WithLabel(label));
            return this;
        }
    }
}
