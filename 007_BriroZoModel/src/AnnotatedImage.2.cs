/*
 * Holds one image for annotation: the source bytes, the rendered annotated bytes, text fields, a
 * rotation, an include flag and its list of annotations. Each settable property is stored through
 * the ObservableObject SetProperty helper with its backing field, and text values first pass
 * through TrimToNull. The ICheckable check state is the IsIncluded value itself, so checking the
 * item in a list includes it.
 */
using System.Windows.Media.Imaging;

using BriroZo.Core;
using BriroZo.Core.Interfaces;

using Newtonsoft.Json;

namespace BriroZo.Model;

public class AnnotatedImage :
    ObservableObject,
    ICheckable
{
    private string? _caption;
    private string? _description;
    private string? _originalFileName;
    public AnnotationCollection Annotations { get; } = [];
    private bool _isIncluded = true;
    private Rotation _rotation = Rotation.Rotate0;

    /// <summary>
    /// Only derived types can create an instance; both arrays are kept as the given references.
    /// </summary>
    protected AnnotatedImage(byte[] sourceImageData, byte[] annotatedImageData)
    {
        SourceImageData = sourceImageData;
        AnnotatedImageData = annotatedImageData;
    }

    public byte[] SourceImageData { get; private set; }

    public byte[] AnnotatedImageData { get; protected set; }

    public string? Caption
    {
        get => _caption;
        set => SetProperty(value.TrimToNull(), ref _caption);
    }

    public string? Description
    {
        get => _description;
        set => SetProperty(value.TrimToNull(), ref _description);
    }

    public string? OriginalFileName
    {
        get => _originalFileName;
        set => SetProperty(value.TrimToNull(), ref _originalFileName);
    }

    public bool IsIncluded
    {
        get => _isIncluded;
        set => SetProperty(value, ref _isIncluded);
    }

    public Rotation Rotation
    {
        get => _rotation;
        set => SetProperty(value, ref _rotation);
    }

    #region ICheckable Members

    /// <summary>
    /// JsonIgnore keeps this out of JSON, so the state is stored only through IsIncluded.
    /// </summary>
    [JsonIgnore]
    bool ICheckable.IsChecked
    {
        get => IsIncluded;
        set => IsIncluded = value;
    }

    #endregion
}
