/*
 * Backs a resource dictionary of data templates with converter methods, marked as used by inline
 * converters in XAML, and with event handlers wired from the templates. The converters turn
 * annotated images, narratives, section collections, counts and flags into tooltips, brushes,
 * lists, visibility and text. The checkbox handlers take over the mouse click. When the clicked
 * item is among its ListBox's selected items and an ancestor supports toggle selection, that
 * ancestor toggles the selection; otherwise the item's own IsIncluded flag flips. The other
 * handlers select the containing list or tree item, add report sections and prepare context menus.
 */
using BriroZo.Core;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using TorraRa.Wpf.Editors;
using TorraRa.Wpf.Controls;
using BriroZo.Core.Geometry;
using BriroZo.Wpf.ViewModels;
using BriroZo.Wpf.Controls;
using BriroZo.Core.Interfaces;
using TorraRa.Model.Printing;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TorraRa.Model;
using BriroZo.Wpf.Collections;
using System.Windows.Input;
using BriroZo.Core.Media;

namespace TorraRa.Wpf.Resources
{
    public partial class DataTemplates : ResourceDictionary
    {
        public DataTemplates()
        {
			InitializeComponent();
        }

        #region InlineConverters

        [InUse(nameof(GetAnnotatedImageToolTip), "InlineConverter in XAML")]
        private object GetAnnotatedImageToolTip(object[] values)
        {
            // Anything other than an annotated image view model yields no tooltip.
            if (values[0] is not AnnotatedImageVM avm) return null!;

            BitmapSource img = avm.SourceImage!;
            // Resolution is in pixels, not device-independent units, so a 1920 by 1080 bitmap
            // reports Size(1920, 1080) whatever its DPI.
            BriroZo.Core.Geometry.Size imageSize = new BriroZo.Core.Geometry.Size(img.PixelWidth, img.PixelHeight);

            // construct and return tooltip
            return new LabeledItemPanel
            {
                HorizontalLabelAlignment = HorizontalAlignment.Left,
                Foreground = SystemColors.ControlTextBrush,
                LabelForeground = SystemColors.GrayTextBrush,
                MaxWidth = 400,
            }
            .AddLabeledItem("Caption:", avm.Caption)
            .AddLabeledItem("Description:", avm.Description)
            .AddLabeledItem("Resolution:", imageSize.ToString());
        }

        [InUse(nameof(NarrativeToNarrativeTypeColor), "InlineConverter in XAML")]
        private object NarrativeToNarrativeTypeColor(object[] values)
        {
            if (values[0] is Narrative narrative)
            {
                // The brush falls back to black when the narrative has no context, its type is not
                // found, or the type has no color info.
                var narrativeType = narrative.Context?.NarrativeTypes.TryGet(narrative)?.ColorInfo;
                if (narrativeType != null)
                    return new SolidColorBrush(narrativeType.ConvertTo<Color>());
            }
            return System.Windows.Media.Brushes.Black;
        }

        [InUse(nameof(ReportSectionsConverter), "InlineConverter in XAML")]
        private object ReportSectionsConverter(object value)
		{
            // The direct cast throws if the bound value is not a ReportSectionCollection.
            var sections = (ReportSectionCollection)value;
            return sections.WithNoItemsPlaceholder("No Sections Specified", sections.PrintConfiguration);
        }

        /// <summary>
        /// Visible only above one: a count of 0 or 1 collapses, 2 shows. The bound value must be a
        /// boxed int, or the unboxing cast throws.
        /// </summary>
        [InUse(nameof(IncludeCountToVisibility), "InlineConverter in XAML")]
        private object IncludeCountToVisibility(object value) => (int)value > 1 ? Visibility.Visible : Visibility.Collapsed;

        [InUse(nameof(MultiTextConverter), "InlineConverter in XAML")]
        private object MultiTextConverter(object value) => ((bool)value) ? "[Multi]" : string.Empty;

        [InUse(nameof(BoolToYesNo), "InlineConverter in XAML")]
        private object BoolToYesNo(object value)
        {
            // A null value matches neither check and falls through to the prompt text.
            if (((bool?)value) == true)
                return "Yes";
            if (((bool?)value) == false)
                return "No";
            return "[Double-click to set]";
        }

        #endregion InlineConverters

        #region Event Handlers

        /// <summary>
        /// The click is handled here, so the checkbox does not toggle itself as well and its
        /// one-way binding keeps showing the model's value.
        /// </summary>
        private void NarrativeCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender is FrameworkElement element) && element.DataContext is Narrative narrative)
            {
                var listBox = element.FindAncestorOfType<ListBox>();
                // A click is routed to the toggle-selection parent only when the item is already
                // part of the ListBox selection.
                if ((listBox != null) && listBox.SelectedItems.Contains(narrative))
                {
                    var selectionSupportingParent = element.FindAncestorOfType<ISupportsToggleSelection>();
                    if (selectionSupportingParent != null)
                    {
                        // by handling the event, the multiselect "fix" is bypassed, so we'll handle it manually
                        e.Handled = true;
                        selectionSupportingParent.ToggleSelection();
                        return;
                    }
                }
                // An unselected item, or one with no toggle-selection ancestor, flips only its own
                // IsIncluded.
                narrative.IsIncluded = !narrative.IsIncluded;
                e.Handled = true;
            }
        }

        private void AnnotatedImageCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // this event doesn't bubble, so we want to prevent any other handlers since this is a handled event (yes, really)
            e.Handled = true;

            // The event is already marked handled above, so the click is swallowed even when the
            // data context is not an annotated image.
            if ((sender is FrameworkElement element) && element.DataContext is AnnotatedImageVM avm)
            {
                var listBox = element.FindAncestorOfType<ListBox>();
                if ((listBox != null) && listBox.SelectedItems.Contains(avm))
                {
                    var selectionSupportingParent = element.FindAncestorOfType<ISupportsToggleSelection>();
                    if (selectionSupportingParent != null)
                    {
                        selectionSupportingParent.ToggleSelection();
                        return;
                    }
                }
                // As with narratives, an unselected item or a missing toggle-selection ancestor
                // flips only this image's flag.
                avm.IsIncluded = !avm.IsIncluded;
            }
        }

        private void GeneralInfoItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                // select listboxitem
                var listBoxItem = element.FindAncestorOfType<ListBoxItem>();
                // The event is not marked handled, so after the item is selected the press still
                // reaches the element under the mouse.
                if (listBoxItem != null)
                    listBoxItem.IsSelected = true;
            }
        }

        private void AddReportSectionHyperlink_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handled is set before the node check, so the click reaches no other handler even
            // when no section generator is bound.
            e.Handled = true;

            // get node
            var node = (sender as FrameworkElement)?.DataContext as ReportSectionGenerator;
            if (node == null)
                return;

            // The generator bound to the hyperlink is passed straight to the editor's static
            // AddSection.
            PrintConfigurationEditor.AddSection(node);
        }

        private void Shared_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (sender is not FrameworkElement element) return;

            // The nearest HierarchyListBox prepares the menu items for this element. Outside one,
            // nothing happens and the menu opens as it is.
            element.FindAncestorOfType<HierarchyListBox>()?.PrepContextMenuItems(element);
        }

        private void TreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not FrameworkElement element) return;

            var treeViewItem = element.FindAncestorOfType<TreeViewItem>();
            if (treeViewItem == null) return;

            // This runs in the tunnelling phase, so the tree item is selected before its content
            // handles the press. The event is left unhandled.
            treeViewItem.IsSelected = true;
        }

        private void PART_NotIncludedMessage_Click(object sender, RoutedEventArgs e) 
        {
            // This only sets IsIncluded to true; it never clears it.
            if (sender is FrameworkElement { DataContext: AnnotatedImageVM avm })
                avm.IsIncluded = true;
        }

        #endregion Event Handlers
	}
}
