/*
 * Markup extension that looks up the overlay text style key as a dynamic resource, so uses follow
 * later changes to that resource.
 */
using System.Windows;

namespace BriroZo.Wpf.Resources;

public class OverlayTextStyleExtension : DynamicResourceExtension
{
    /// <summary>
    /// The parameterless constructor lets XAML use it without arguments.
    /// </summary>
    public OverlayTextStyleExtension() : base(Styles.OverlayTextStyleKey)
    {
        
    }
}
