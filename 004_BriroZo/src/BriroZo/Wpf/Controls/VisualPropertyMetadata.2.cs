/*
 * Property metadata that lets a property declare whether its changes affect measure, arrange or
 * render. Every constructor funnels into one that installs an internal changed callback. That
 * callback runs the caller's own callback and then invalidates the element as the options require.
 * Merge combines the option flags from base metadata, so an override keeps every flag its base
 * had. The owning object must be a GeometryBasedElement.
 */
using System.Windows;

namespace BriroZo.Wpf.Controls;

public class VisualPropertyMetadata : PropertyMetadata
{
    public VisualPropertyMetadata(VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(propertyChanged:null, coerceValue:null, options) { }
    public VisualPropertyMetadata(PropertyChangedCallback propertyChanged, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(propertyChanged, coerceValue:null, options) { }
    public VisualPropertyMetadata(CoerceValueCallback coerceValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(propertyChanged:null, coerceValue, options) { }
    public VisualPropertyMetadata(PropertyChangedCallback propertyChanged, CoerceValueCallback coerceValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None)
    {
        // The base callback slot always holds the internal handler, and the caller's callback is
        // kept separately in PropertyChanged so it can run first.
        PropertyChangedCallback = Internal_PropertyChanged;

        PropertyChanged = propertyChanged;
        CoerceValueCallback = coerceValue;
        Options = options;
    }

    public VisualPropertyMetadata(object defaultValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(defaultValue, propertyChanged:null, coerceValue:null, options) { }
    public VisualPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChanged, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(defaultValue, propertyChanged, coerceValue:null, options) { }
    public VisualPropertyMetadata(object defaultValue, CoerceValueCallback coerceValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(defaultValue, propertyChanged:null, coerceValue, options) { }
    public VisualPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChanged, CoerceValueCallback coerceValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None)
        : this(propertyChanged, coerceValue, options)
    {
        // Chains to the callback constructor first, then stores the default value.
        DefaultValue = defaultValue;
    }

    protected override void Merge(PropertyMetadata baseMetadata, DependencyProperty dp)
    {
        base.Merge(baseMetadata, dp);

        if (baseMetadata is VisualPropertyMetadata meta)
            Options |= meta.Options;
    }

    public bool AffectsMeasure => Options.HasFlag(VisualPropertyMetadataOptions.AffectsMeasure);
    public bool AffectsArrange => Options.HasFlag(VisualPropertyMetadataOptions.AffectsArrange);
    public bool AffectsRender => Options.HasFlag(VisualPropertyMetadataOptions.AffectsRender);
    public PropertyChangedCallback PropertyChanged { get; }
    public VisualPropertyMetadataOptions Options { get; set; }

    private void Internal_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Precondition: the owner must be a GeometryBasedElement, or the cast throws.
        var element = (GeometryBasedElement)d;

        // The user callback runs before the invalidations, so it sees the element before layout is
        // re-queued.
        PropertyChanged?.Invoke(d, e);

        if (AffectsMeasure) element.InvalidateMeasure();
        if (AffectsArrange) element.InvalidateArrange();

        if (AffectsRender) element.InvalidateVisual();
    }
}
