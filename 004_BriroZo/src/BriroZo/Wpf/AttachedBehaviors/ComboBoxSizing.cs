/*
 * Gives a non-editable ComboBox a selection box at least as wide as its widest item text, by
 * setting MinWidth on the ContentPresenter that the ComboBox's own template creates. Turning the
 * attached property on hooks Loaded and Unloaded. While the ComboBox is loaded, changes to its
 * item collection or to any of its font properties re-run the width calculation. Item texts come
 * from ComboBoxItem string content, from DisplayMemberPath evaluated through a throwaway binding,
 * or from ToString, and each is measured in the ComboBox's font. An item template, an editable
 * box, or any item with no usable text clears MinWidth instead.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BriroZo.Wpf.AttachedBehaviors
{
   public static class ComboBoxSizing
   {
      public static readonly DependencyProperty SizeToWidestItemProperty =
          DependencyProperty.RegisterAttached("SizeToWidestItem", typeof(bool), typeof(ComboBoxSizing), new FrameworkPropertyMetadata(false, SizeToWidestItem_Changed));

      [AttachedPropertyBrowsableForType(typeof(ComboBox))]
      public static bool GetSizeToWidestItem(ComboBox comboBox)
         => (bool)comboBox.GetValue(SizeToWidestItemProperty);

      public static void SetSizeToWidestItem(ComboBox comboBox, bool sizeToWidestItem)
         => comboBox.SetValue(SizeToWidestItemProperty, sizeToWidestItem);

      /// <summary>
      /// Handlers are removed before any are added, so the ComboBox never holds two subscriptions
      /// of the same handler, whichever way the value flips.
      /// </summary>
      private static void SizeToWidestItem_Changed(object sender, DependencyPropertyChangedEventArgs e)
      {
         var comboBox = (ComboBox)sender;
         bool enable = (bool)e.NewValue;

         comboBox.Loaded -= ComboBox_Loaded;
         comboBox.Unloaded -= ComboBox_Unloaded;
         Detach(comboBox);

         if (!enable)
         {
            // When the behavior is turned off, the MinWidth set earlier is cleared so the
            // presenter falls back to its template's sizing; if no presenter is found, nothing is
            // cleared.
            FindSelectionBoxPresenter(comboBox)?.ClearValue(FrameworkElement.MinWidthProperty);
         }
         else
         {
            comboBox.Loaded += ComboBox_Loaded;
            comboBox.Unloaded += ComboBox_Unloaded;

            // Loaded has already fired for a ComboBox that is in the tree, so it is attached here
            // instead of waiting for the next Loaded.
            if (comboBox.IsLoaded)
            {
               Attach(comboBox);
            }
         }
      }

      private static void ComboBox_Loaded(object sender, RoutedEventArgs e)
      {
         Attach((ComboBox)sender);
      }

      private static void ComboBox_Unloaded(object sender, RoutedEventArgs e)
      {
         Detach((ComboBox)sender);
      }

      private static void Attach(ComboBox comboBox)
      {
         // The lambda captures this ComboBox, so each ComboBox gets its own delegate; storing it
         // in ItemsChangedHandlerProperty lets Detach unsubscribe that exact instance later.
         var ItemsChanged = new System.Collections.Specialized.NotifyCollectionChangedEventHandler((_, _) => UpdateWidth(comboBox));
         comboBox.SetValue(ItemsChangedHandlerProperty, ItemsChanged);
         ((System.Collections.Specialized.INotifyCollectionChanged)comboBox.Items).CollectionChanged += ItemsChanged;

         foreach (var descriptor in FontPropertyDescriptors)
         {
            // Font_Changed is shared by every ComboBox and reads the ComboBox back from sender.
            descriptor.AddValueChanged(comboBox, Font_Changed);
         }

         UpdateWidth(comboBox);
      }

      /// <summary>
      /// Undoes Attach; it runs on Unloaded and again before every change of the enabled value.
      /// </summary>
      private static void Detach(ComboBox comboBox)
      {
         if (comboBox.GetValue(ItemsChangedHandlerProperty) is System.Collections.Specialized.NotifyCollectionChangedEventHandler itemsChanged)
         {
            ((System.Collections.Specialized.INotifyCollectionChanged)comboBox.Items).CollectionChanged -= itemsChanged;
            comboBox.ClearValue(ItemsChangedHandlerProperty);
         }

         foreach (var descriptor in FontPropertyDescriptors)
         {
            descriptor.RemoveValueChanged(comboBox, Font_Changed);
         }
      }

      private static void Font_Changed(object sender, EventArgs e)
      {
         UpdateWidth((ComboBox)sender);
      }

      private static void UpdateWidth(ComboBox comboBox)
      {
         // Applying the template first makes sure the template's visual tree exists, so the
         // presenter can be found even before the first layout pass.
         comboBox.ApplyTemplate();
         var contentPresenter = FindSelectionBoxPresenter(comboBox);
         if (contentPresenter is null)
         {
            // No selection box presenter found. Bail.
            return;
         }

         List<string>? itemTexts;
         // Items "A" and "Longer" measuring 8 and 45 give a MinWidth of 45, and an empty list
         // gives 0 through DefaultIfEmpty; editable boxes and lists whose texts can't all be found
         // get no MinWidth at all.
         if (!comboBox.IsEditable && (itemTexts = GetItemTexts(comboBox)) is not null)
         {
            contentPresenter.MinWidth = itemTexts.Select(itemText => MeasureTextWidth(comboBox, itemText)).DefaultIfEmpty(0.0).Max();
         }
         else
         {
            contentPresenter.ClearValue(FrameworkElement.MinWidthProperty);
         }
      }

      /// <summary>
      /// Only a ContentPresenter whose TemplatedParent is this ComboBox qualifies, which excludes
      /// presenters that belong to item containers or to nested controls.
      /// </summary>
      private static ContentPresenter? FindSelectionBoxPresenter(ComboBox comboBox)
         => comboBox.FindChildrenOfType<ContentPresenter>().FirstOrDefault(contentPresenter => contentPresenter.TemplatedParent == comboBox);

      /// <summary>
      /// A bare DependencyObject with one object-typed property, used only as a binding target so
      /// that a Binding can resolve a property path.
      /// </summary>
      private sealed class PathEvaluator : DependencyObject
      {
         public static readonly DependencyProperty ValueProperty =
             DependencyProperty.Register("Value", typeof(object), typeof(PathEvaluator));

         public object? Value => GetValue(ValueProperty);
      }

      /// <summary>
      /// The five font properties that MeasureTextWidth reads; a change to any of them triggers a
      /// re-measure.
      /// </summary>
      private static readonly DependencyPropertyDescriptor[] FontPropertyDescriptors = [
          DependencyPropertyDescriptor.FromProperty(Control.FontFamilyProperty, typeof(ComboBox)),
          DependencyPropertyDescriptor.FromProperty(Control.FontSizeProperty,   typeof(ComboBox)),
          DependencyPropertyDescriptor.FromProperty(Control.FontStyleProperty,  typeof(ComboBox)),
          DependencyPropertyDescriptor.FromProperty(Control.FontWeightProperty, typeof(ComboBox)),
          DependencyPropertyDescriptor.FromProperty(Control.FontStretchProperty,typeof(ComboBox)),
      ];

      /// <summary>
      /// Private per-ComboBox slot for the collection-changed handler created in Attach.
      /// </summary>
      private static readonly DependencyProperty ItemsChangedHandlerProperty =
         DependencyProperty.RegisterAttached("ItemsChangedHandler", typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), typeof(ComboBoxSizing));

      /// <summary>
      /// Returns one text per item in Items order, or null as soon as a template is set or any
      /// single item has no text.
      /// </summary>
      private static List<string>? GetItemTexts(ComboBox comboBox)
      {
         if (comboBox.ItemTemplate is not null || comboBox.ItemTemplateSelector is not null)
         {
            // A template has been specified, so these will definitely not work.
            return null;
         }

         List<string> itemTexts = [];

         // The most performance conscious code will (unfortunately) simply bail if
         // the return is null, and not attempt to find the best candidate...

         foreach (var item in comboBox.Items)
         {
            var itemText = GetItemText(comboBox, item);
            if (itemText is null)
            {
               // No known retrieval path.
               return null;
            }

            itemTexts.Add(itemText);
         }

         return itemTexts;
      }

      private static string? GetItemText(ComboBox comboBox, object? item)
      {
         // A ComboBoxItem counts only when its Content is a string; any other content yields null,
         // which makes the whole list unmeasurable.
         if (item is ComboBoxItem comboBoxItem)
         {
            return comboBoxItem.Content as string;
         }

         if (!string.IsNullOrEmpty(comboBox.DisplayMemberPath))
         {
            // A path that resolves to null becomes an empty string, as a null item does below, so
            // such items contribute zero width instead of aborting.
            return EvaluatePath(item, comboBox.DisplayMemberPath)?.ToString() ?? "";
         }

         return item?.ToString() ?? "";
      }

      /// <summary>
      /// Value is read straight after SetBinding; a path that can't be resolved leaves Value at its
      /// default, null.
      /// </summary>
      private static object? EvaluatePath(object? source, string? path)
      {
         // Build a binding and evaluate against a dummy dependency object.
         var evaluator = new PathEvaluator();
         var binding = new Binding(path)
         {
            Source = source,
         };
         BindingOperations.SetBinding(evaluator, PathEvaluator.ValueProperty, binding);
         return evaluator.Value;
      }

      /// <summary>
      /// Width is in device-independent units, using the ComboBox's font, flow direction and
      /// current DPI. Trailing spaces count, and the result is rounded up, so 44.2 becomes 45.
      /// </summary>
      private static double MeasureTextWidth(ComboBox comboBox, string text)
      {
         var typeface = new Typeface(comboBox.FontFamily, comboBox.FontStyle, comboBox.FontWeight, comboBox.FontStretch);
         var pixelsPerDip = VisualTreeHelper.GetDpi(comboBox).PixelsPerDip;
         var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, comboBox.FlowDirection, typeface, comboBox.FontSize, Brushes.Black, pixelsPerDip);
         return Math.Ceiling(formattedText.WidthIncludingTrailingWhitespace);
      }
   }
}
