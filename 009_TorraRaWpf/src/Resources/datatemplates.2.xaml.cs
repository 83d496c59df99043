/*
 * Code-behind for the data-template resource dictionary, in two parts: converter methods that the
 * XAML calls through inline converters, and mouse and click handlers wired to template elements.
 * The converters turn bound values into tooltips, brushes, visibility or short strings, and fall
 * back to a neutral result where a value has the wrong type. The checkbox handlers share one rule:
 * a click on an item that is part of the enclosing ListBox selection toggles the whole selection
 * through an ISupportsToggleSelection ancestor, and otherwise flips only that item's IsIncluded.
 * The other handlers select the enclosing ListBoxItem or TreeViewItem, or hand work to the item's
 * data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using BriroZo.Core.Extensions;
using BriroZo.Core.Geometry;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Media;
using BriroZo.Model;
using BriroZo.Wpf.Collections;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.ViewModels;
using TorraRa.Model;
using TorraRa.Model.Printing;
using TorraRa.Wpf.Controls;

namespace TorraRa.Wpf.Resources;

public partial class DataTemplates : ResourceDictionary
{
    public DataTemplates()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Only the first multi-binding value is read; anything other than an AnnotatedImageVM gives no
    /// tooltip.
    /// </summary>
    [InUse("InlineConverter in XAML")]
    private object GetAnnotatedImageToolTip(object[] values)
    {
        if (values[0] is not AnnotatedImageVM result)
            return null;

        var source     = result.SourceImage;
        // The resolution shown is the source image's pixel width and height, not its display size.
        var pixelSize  = new BriroZo.Core.Geometry.Size(source.PixelWidth, source.PixelHeight);

        // Builds a panel of three labelled rows (caption, description, resolution), capped at 400
        // wide and using system text colours.
        return new LabeledItemPanel
               {
                   HorizontalLabelAlignment = HorizontalAlignment.Left,
                   Foreground               = SystemColors.ControlTextBrush,
                   LabelForeground          = SystemColors.GrayTextBrush,
                   MaxWidth                 = 400
               }.AddLabeledItem("Caption:", result.Caption)
                .AddLabeledItem("Description:",        result.Description)
                // ReSharper disable once PossiblyMistakenUseOfParamsMethod
                .AddLabeledItem("Resolution:", pixelSize.ToString());
    }

    [InUse("InlineConverter in XAML")]
    private object GetNarrativeImagesIconToolTip(object value)
    {
        // A true value means some images will not print; false or any non-bool value gives the
        // plain text.
        return value is true
                 ? "Has Images (Some will not print)"
                 : "Has Images";
    }

    [InUse("InlineConverter in XAML")]
    private object NarrativeToNarrativeTypeColor(object[] values)
    {
        // Black is the fallback for every missing link: no Narrative, no Context, no matching
        // narrative type, or no ColorInfo.
        if (values[0] is not Narrative narrative)
            return System.Windows.Media.Brushes.Black;

        var colorInfo = narrative.Context?.NarrativeTypes.TryGet(narrative)?.ColorInfo;

        if (colorInfo == null)
            return System.Windows.Media.Brushes.Black;

        return new SolidColorBrush(colorInfo.ConvertTo<Color>());
    }

    [InUse("InlineConverter in XAML")]
    private object ReportSectionsConverter(object value)
    {
        // A direct cast, so a bound value of any other type throws instead of falling back.
        var sections = (ReportSectionCollection) value;
        // ReSharper disable once PossiblyMistakenUseOfParamsMethod
        return sections.WithNoItemsPlaceholder(text: "No Sections Specified", placeholderSubject: sections.PrintConfiguration);
    }

    [InUse("InlineConverter in XAML")]
    private object IncludeCountToVisibility(object value)
    {
        var includeCount = (int) value;
        // The badge shows only when the count is above one, so a count of 1 is collapsed and 2 is
        // visible.
        return includeCount > 1 ? Visibility.Visible : Visibility.Collapsed;
    }

    [InUse("InlineConverter in XAML")]
    private object MultiTextConverter(object value)
    {
        return (bool) value ? "[Multi]" : string.Empty;
    }

    [InUse("InlineConverter in XAML")]
    private object BoolToYesNo(object value)
    {
        var nBool = (bool?) value;
        // Null is a valid, unset state, shown as a prompt instead of Yes or No.
        return nBool == null ? "[Double-click to set]" : nBool.Value ? "Yes" : "No";
    }

    private void NarrativeCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not FrameworkElement element) 
            return;

        if (element.DataContext is not Narrative narrative)
            return;

        // The group toggle applies only when the clicked narrative is already in the ListBox
        // selection and a toggle host is found; otherwise only this narrative changes.
        var listBox = element.FindAncestorOfType<ListBox>();
        if (listBox != null && listBox.SelectedItems.Contains(narrative))
        {
            var toggleHost = element.FindAncestorOfType<ISupportsToggleSelection>();
            if (toggleHost != null)
            {
                // The event is marked handled only on the group path, so the CheckBox does not
                // also process the click.
                e.Handled = true;
                toggleHost.ToggleSelection();
                return;
            }
        }

        narrative.IsIncluded = !narrative.IsIncluded;
    }

    private void AnnotatedImageCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Marked handled before any checks, so the CheckBox never processes the click itself, even
        // when the sender or data context does not match.
        e.Handled = true;

        if (sender is not FrameworkElement element) 
            return;

        if (element.DataContext is not AnnotatedImageVM annotatedImageVM)
            return;

        var listBox = element.FindAncestorOfType<ListBox>();
        if (listBox != null && listBox.SelectedItems.Contains(annotatedImageVM)
            && element.FindAncestorOfType<ISupportsToggleSelection>() is { } toggleHost)
        {
            toggleHost.ToggleSelection();
        }
        else 
            annotatedImageVM.IsIncluded = !annotatedImageVM.IsIncluded;
    }

    private void GeneralInfoItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is FrameworkElement element 
            &&  element.FindAncestorOfType<ListBoxItem>() is {} listBoxItem)
        {
            // Selects the row under the mouse without marking the event handled, so the click
            // still reaches the clicked element.
            listBoxItem.IsSelected = true;
        }
    }

    private void AddReportSectionHyperlink_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Handled so the click does not reach elements beneath the hyperlink; nothing happens if
        // the data context is not a ReportSectionGenerator.
        e.Handled = true;

        var generator = (sender as FrameworkElement)?.DataContext as ReportSectionGenerator;
        generator?.Add();
    }

    private void Shared_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        if (sender is not FrameworkElement element)
            return;

        // The enclosing HierarchyListBox builds the menu items for the element that raised the
        // event; with no such ancestor nothing is prepared.
        element.FindAncestorOfType<HierarchyListBox>()?.PrepContextMenuItems(element);
    }

    private void TreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not FrameworkElement element)
            return;

        if (element.FindAncestorOfType<System.Windows.Controls.TreeViewItem>() is not { } treeviewItem) 
            return;

        treeviewItem.IsSelected = true;
    }

    private void PART_NotIncludedMessage_Click(object sender, RoutedEventArgs e)
    {
        // Clicking the not-included message includes the image again; it never excludes it.
        if (sender is FrameworkElement element && element.DataContext is AnnotatedImageVM anniImage)
            anniImage.IsIncluded = true;
    }
}
