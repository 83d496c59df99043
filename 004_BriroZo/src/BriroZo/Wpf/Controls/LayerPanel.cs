/*
 * Stacks all children over the same rectangle, with the last child in front. Mode decides whether
 * the other children are left alone, disabled, or collapsed. UpdateChildren re-applies the mode
 * and recomputes FrontmostVisibleChild when Mode changes, when a child is added or removed, and
 * when a child's IsVisible changes. Push and the Pop methods treat Children as a stack, adding and
 * removing at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls
{
    public class LayerPanel : Panel
    {
        public enum LayerPanelMode { Normal, OnlyFrontmostEnabled, OnlyFrontmostVisible, }
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register(nameof(Mode), typeof(LayerPanelMode), typeof(LayerPanel)
            , new(LayerPanelMode.Normal, (s,e) => (s as LayerPanel)?.UpdateChildren())
            );
        public LayerPanelMode Mode
        {
            get => (LayerPanelMode)GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }

        public FrameworkElement FrontmostElement
        {
            // This is the last FrameworkElement child, whatever its visibility.
            get => Children.OfType<FrameworkElement>().LastOrDefault();
        }
        /// <summary>
        /// In Normal and OnlyFrontmostEnabled mode this is the last child whose Visibility is
        /// Visible, so Hidden children are skipped. In OnlyFrontmostVisible mode it is simply the
        /// last child.
        /// </summary>
        public UIElement FrontmostVisibleChild { get; private set; }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            // Subscribing here lets showing or hiding any child trigger a recompute, and
            // unsubscribing removed children stops them from reaching this panel.
            if (visualAdded is UIElement ueAdded) ueAdded.IsVisibleChanged += Child_IsVisibleChanged;
            if (visualRemoved is UIElement ueRemoved) ueRemoved.IsVisibleChanged -= Child_IsVisibleChanged;
            UpdateChildren();
        }
        private void Child_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) => UpdateChildren();

        private void UpdateChildren()
        {
            var uiElements = Children.OfType<UIElement>().ToList();
            switch (Mode)
            {
                // Normal mode only recomputes FrontmostVisibleChild. Enabled or Visibility values
                // set earlier by another mode are left as they are.
                case LayerPanelMode.Normal:
                    FrontmostVisibleChild = uiElements.Where(c=>c.Visibility == Visibility.Visible).LastOrDefault();
                    break;
                case LayerPanelMode.OnlyFrontmostEnabled:
                    FrontmostVisibleChild = uiElements.Where(c => c.Visibility == Visibility.Visible).LastOrDefault();
                    foreach (var uiElement in uiElements)
                    {
                        var shouldBeEnabled = (uiElement == FrontmostVisibleChild);
                        uiElement.IsEnabled = shouldBeEnabled;
                    }
                    break;
                case LayerPanelMode.OnlyFrontmostVisible:
                    FrontmostVisibleChild = uiElements.LastOrDefault();
                    foreach (var uiElement in uiElements)
                    {
                        // Every child except the last is collapsed, so what shows is decided by
                        // order alone and not by earlier visibility.
                        var visibility = (uiElement== FrontmostVisibleChild) ? Visibility.Visible : Visibility.Collapsed;
                        uiElement.Visibility = visibility;
                    }
                    break;
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size maxSize = new(0, 0);
            foreach (var fe in Children.OfType<FrameworkElement>())
            {
                // Collapsed children are measured too, but they are left out of the size, which is
                // the largest width and height among the others.
                fe.Measure(availableSize);

                if (fe.Visibility == Visibility.Collapsed)
                    continue;

                maxSize.Width = Math.Max(maxSize.Width, fe.DesiredSize.Width);
                maxSize.Height = Math.Max(maxSize.Height, fe.DesiredSize.Height);
            }
            return maxSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Rect finalRect = new (finalSize);
            var children = Children.OfType<FrameworkElement>()
                                    .Where(fe=>fe.Visibility != Visibility.Collapsed);
            // Every non-collapsed child gets the full rectangle. With the default ZIndex, later
            // children draw over earlier ones.
            foreach (var fe in children)
                fe.Arrange(finalRect);

            return finalSize;
        }

        [DebuggerHidden]
        public void Push(params FrameworkElement[] children)
            => Children.AddMany(children);

        [DebuggerHidden]
        public IReadOnlyList<UIElement> Pop(int count = 1)
        {
            List<UIElement> popped = [];

            // count must be between 0 and Children.Count, otherwise indexing or RemoveRange
            // throws. For example, with 5 children Pop(2) returns the children at indexes 3 and 4,
            // in that order.
            int firstIndex = Children.Count - count;
            for (int i = firstIndex; i < Children.Count; i++)
                popped.Add(Children[i]);

            Children.RemoveRange(firstIndex, count);
            return popped.AsReadOnly();
        }

        [DebuggerHidden]
        public void PopLeaving(int count)
        {
            // Keeps the first count children: for example, with 5 children PopLeaving(2) pops 3.
            // When count is at least the child count, nothing is removed.
            var howMany = Math.Max(0, Children.Count - count);
            if (howMany > 0)
                _ = Pop(howMany);
        }

        [DebuggerHidden]
        public void PopTo(FrameworkElement item)
        {
            var lastIndex = Children.IndexOf(item);
            if (lastIndex == -1)
                throw new ArgumentOutOfRangeException("item not found");
            // Keeping lastIndex + 1 children leaves item as the frontmost child.
            PopLeaving(lastIndex + 1);
        }
    }
}
