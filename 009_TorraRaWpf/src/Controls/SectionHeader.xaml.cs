/*
 * A bordered section header that exposes a title, an icon geometry and a first-section flag as
 * dependency properties. The constructor makes the control its own DataContext, so its markup
 * binds straight to these properties. A private converter builds the header's margin from the
 * standard margin width and gives the first section no top spacing.
 */
using BriroZo.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using BriroZo.Wpf.Converters;
using BriroZo.Wpf.Layout;

namespace TorraRa.Wpf.Controls;

public partial class SectionHeader : Border
{
   #region Properties

   public static readonly DependencyProperty TitleProperty =
      DependencyProperty.Register(nameof(Title),
                                    typeof(string),
                                    typeof(SectionHeader),
                                    new FrameworkPropertyMetadata(default(string)));
   public string? Title
   {
      get => (string?)GetValue(TitleProperty);
      set => SetValue(TitleProperty, value);
   }

   public static readonly DependencyProperty IconGeometryProperty =
      DependencyProperty.Register(nameof(IconGeometry),
                                    typeof(Geometry),
                                    typeof(SectionHeader),
                                    new FrameworkPropertyMetadata(default(Geometry)));
   public Geometry? IconGeometry
   {
      get => (Geometry?)GetValue(IconGeometryProperty);
      set => SetValue(IconGeometryProperty, value);
   }

   /// <summary>
   /// Defaults to true, so a header that never sets this flag gets the first-section margin with no
   /// top spacing.
   /// </summary>
   public static readonly DependencyProperty IsFirstSectionProperty =
      DependencyProperty.Register(nameof(IsFirstSection),
                                    typeof(bool),
                                    typeof(SectionHeader),
                                    new FrameworkPropertyMetadata(true));
   public bool IsFirstSection
   {
      get => (bool)GetValue(IsFirstSectionProperty);
      set => SetValue(IsFirstSectionProperty, value);
   }

   #endregion Properties

   #region Constructors

   public SectionHeader()
   {
      InitializeComponent();
      // Bindings in the markup resolve against this control's own properties; a DataContext
      // assigned from outside afterwards would replace this.
      DataContext = this;
   }

   #endregion Constructors

   #region Converters

   /// <summary>
   /// Ignores the bound value and reads the width from StandardMargins for this element;
   /// DoubleToThicknessConverter combines it with the spacing chosen below.
   /// </summary>
   [InUse("MarginConverter", "Used in an inline converter")]
   private object MarginConverter(object value)
   {
      var width =
         StandardMargins.GetWidth(this);

      // For example, the first section gets Thickness(0,0,0,4) and every later section gets
      // Thickness(0,4,0,4).
      var margin =
         IsFirstSection
            ? new Thickness(0, 0, 0, 4)
            : new Thickness(0, 4, 0, 4);

      return DoubleToThicknessConverter.Convert(width, margin, 1);
   }
   #endregion Converters
}
