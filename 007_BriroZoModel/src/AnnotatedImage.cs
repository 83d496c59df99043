/*
 * Holds one image's source and annotated bytes along with its caption, description, file name,
 * rotation, inclusion flag and annotation list. Text values pass through TrimToNull before being
 * stored with SetProperty.
 */
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using Newtonsoft.Json;
using System.Windows.Media.Imaging;

namespace BriroZo.Model;

public class AnnotatedImage : ObservableObject, ICheckable
{
    private string _caption;
    private string _description;
    private string _originalFileName;
    private Rotation _rotation;
    public AnnotationCollection Annotations { get; } = new();
    /// <summary>
    /// Starts true, so each new image counts as included until cleared.
    /// </summary>
    private bool _isIncluded = true;

    /// <summary>
    /// Protected, so instances come only from subclasses. A subclass may later replace
    /// AnnotatedImageData, but SourceImageData is set only here.
    /// </summary>
    protected AnnotatedImage(byte[] sourceImageData, byte[] annotatedImageData)
    {
        SourceImageData    = sourceImageData;
        AnnotatedImageData = annotatedImageData;
    }

    public byte[] SourceImageData    { get; private set; }
    public byte[] AnnotatedImageData { get; protected set; }

    public string Caption
    {
        get => _caption;
        set => SetProperty(value.TrimToNull(), ref _caption);
    }

    public string Description
    {
        get => _description;
        set => SetProperty(value.TrimToNull(), ref _description);
    }

    public string OriginalFileName
    {
        get => _originalFileName;
        set => SetProperty(value.TrimToNull(), ref _originalFileName);
    }

    public bool IsIncluded
    {
        get => _isIncluded;
        set => SetProperty(value, ref _isIncluded);
    }

    /// <summary>
    /// Aliases IsIncluded for ICheckable and is kept out of JSON, so the value is stored once,
    /// under IsIncluded.
    /// </summary>
    [JsonIgnore]
    bool ICheckable.IsChecked
    {
        get => IsIncluded;
        set => IsIncluded = value;
    }

    public Rotation Rotation
    {
        get => _rotation;
        set => SetProperty(value, ref _rotation);
    }
}
