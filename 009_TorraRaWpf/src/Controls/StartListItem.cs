/*
 * A templated content control that shows a title, a description and an icon, and whose title
 * button runs an Action supplied by the caller. The static constructor registers the three
 * dependency properties and overrides the default style key, so the control's look comes from a
 * style keyed to StartListItem. When the template is applied, the title button part is fetched and
 * its Click is wired to a handler. That handler walks up from the button to the owning
 * StartListItem and invokes its Action.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorraRa.Wpf.Controls;

public class StartListItem : ContentControl
{
   #region Attributes

   public static readonly DependencyProperty TitleProperty;
   public static readonly DependencyProperty DescriptionProperty;
   public static readonly DependencyProperty IconGeometryProperty;

   #endregion Attributes

   #region Properties

   public string? Title
   {
      get => (string?)GetValue(TitleProperty);
      set => SetValue(TitleProperty, value);
   }

   public string? Description
   {
      get => (string?)GetValue(DescriptionProperty);
      set => SetValue(DescriptionProperty, value);
   }

   public Geometry? IconGeometry
   {
      get => (Geometry?)GetValue(IconGeometryProperty);
      set => SetValue(IconGeometryProperty, value);
   }

   /// <summary>
   /// A plain CLR property rather than a dependency property, so it cannot be bound or styled; when
   /// it is null, clicking the title does nothing.
   /// </summary>
   public Action? Action { get; set; }

   #endregion Properties

   #region Methods

   static StartListItem()
   {
      TitleProperty =
         DependencyProperty.Register(nameof(Title),
                                       typeof(string),
                                       typeof(StartListItem),
                                       new FrameworkPropertyMetadata(default(string)));
      DescriptionProperty =
         DependencyProperty.Register(nameof(Description),
                                       typeof(string),
                                       typeof(StartListItem),
                                       new FrameworkPropertyMetadata(default(string)));
      IconGeometryProperty =
         DependencyProperty.Register(nameof(IconGeometry),
                                       typeof(Geometry),
                                       typeof(StartListItem),
                                       new FrameworkPropertyMetadata(default(Geometry)));
      DefaultStyleKeyProperty.OverrideMetadata(typeof(StartListItem),
                                                 new FrameworkPropertyMetadata(typeof(StartListItem)));

   }

   /// <summary>
   /// The template has to supply a Button named PART_TitleHyperlink; each time a template is
   /// applied, the handler is attached to that template's button.
   /// </summary>
   public override void OnApplyTemplate()
   {
      var titleHyperlink =
         this.GetRequiredTemplatePart<Button>("PART_TitleHyperlink");

      titleHyperlink.Click += TitleHyperlink_Click;

      base.OnApplyTemplate();
   }

   /// <summary>
   /// Finds the item by walking up from the sender; if the sender is not a FrameworkElement or no
   /// StartListItem ancestor exists, nothing is invoked.
   /// </summary>
   private void TitleHyperlink_Click(object sender, RoutedEventArgs e)
   {
      var startItem =
         sender is FrameworkElement fe
           ? fe.FindAncestorOfType<StartListItem>()
           : null;

      startItem?.Action?.Invoke();
   }

   #endregion Methods
}
