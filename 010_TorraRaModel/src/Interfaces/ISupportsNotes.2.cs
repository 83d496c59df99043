using System.ComponentModel;

namespace TorraRa.Model.Interfaces;

/// <summary>
/// Defines a contract for objects that support notes, including property change notifications and note management
/// functionality.
/// </summary>
public interface ISupportsNotes : INotifyPropertyChanged
{
    /// <summary>
    /// Gets or sets the notes text.
    /// </summary>
    string Notes { get; set; }

    /// <summary>
    /// Gets a value indicating whether there are any notes.
    /// </summary>
    bool HasNotes { get; }
}
