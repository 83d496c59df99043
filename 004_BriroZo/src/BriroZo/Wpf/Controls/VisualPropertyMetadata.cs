/*
 * Property metadata that sends every value change through one internal callback. That callback
 * first calls the caller's own change callback, then invalidates measure, arrange or rendering of
 * the owning element according to the option flags. All constructors end in the one that installs
 * this callback, and those taking a default value set it afterwards. When metadata is overridden,
 * option flags from the base metadata are OR-ed in.
 */
using System.Windows;

namespace BriroZo.Wpf.Controls;

public class VisualPropertyMetadata : PropertyMetadata
{
    public VisualPropertyMetadata(VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(null, null, options)
    { }

    public VisualPropertyMetadata(PropertyChangedCallback? propertyChanged, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(propertyChanged, null, options)
    { }

    public VisualPropertyMetadata(CoerceValueCallback? coerceValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(null, coerceValue, options)
    { }

    public VisualPropertyMetadata(PropertyChangedCallback? propertyChanged, CoerceValueCallback? coerceValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None)
    {
        base.PropertyChangedCallback = Internal_PropertyChanged;
        PropertyChanged = propertyChanged;
        CoerceValueCallback = coerceValue;
        Options = options;
    }

    public VisualPropertyMetadata(object defaultValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(defaultValue, null, null, options)
    { }

    public VisualPropertyMetadata(object defaultValue, PropertyChangedCallback? propertyChanged, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(defaultValue, propertyChanged, null, options)
    { }

    public VisualPropertyMetadata(object defaultValue, CoerceValueCallback? coerceValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(defaultValue, null, coerceValue, options)
    { }
    
    public VisualPropertyMetadata(object defaultValue, PropertyChangedCallback? propertyChanged, CoerceValueCallback? coerceValue, VisualPropertyMetadataOptions options = VisualPropertyMetadataOptions.None) : this(propertyChanged, coerceValue, options)
    {
        DefaultValue = defaultValue;
    }

    protected override void Merge(PropertyMetadata baseMetadata, DependencyProperty dp)
    {
        // Flags only accumulate. Base AffectsMeasure merged into an override with AffectsRender
        // gives both, so a derived type cannot drop an inherited flag.
        base.Merge(baseMetadata, dp);

        if (baseMetadata is VisualPropertyMetadata visualMetadata)
            Options |= visualMetadata.Options;
    }

    public bool AffectsMeasure => Options.HasFlag(VisualPropertyMetadataOptions.AffectsMeasure);
    public bool AffectsArrange => Options.HasFlag(VisualPropertyMetadataOptions.AffectsArrange);
    public bool AffectsRender => Options.HasFlag(VisualPropertyMetadataOptions.AffectsRender);
    
    public PropertyChangedCallback? PropertyChanged { get; }
    public VisualPropertyMetadataOptions Options { get; set; }

    void Internal_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // The cast requires the owner to be a GeometryBasedElement; any other dependency object
        // throws InvalidCastException here.
        var visual = (GeometryBasedElement)d;
        
        // The caller's callback runs before invalidation, so any values it sets are already in
        // place when layout and rendering are redone.
        PropertyChanged?.Invoke(d, e);

        if (AffectsMeasure) 
            visual.InvalidateMeasure();

        if (AffectsArrange) 
            visual.InvalidateArrange();

        if (AffectsRender) 
            visual.InvalidateVisual();
    }
}
