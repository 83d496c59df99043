using System.Runtime.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace TorraRa.Model;

/// <summary>
/// An ObservableValidator that validates all its properties by itself: when built, and again when
/// filled from JSON, so missing required values show before the first edit.
/// </summary>
public abstract class ObservableAutoValidator : ObservableValidator
{
    protected ObservableAutoValidator() => ValidateAllProperties();

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context) => ValidateAllProperties();
}
