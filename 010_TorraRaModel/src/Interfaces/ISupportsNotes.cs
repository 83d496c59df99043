/*
 * Notes text that raises property-change notifications, plus a read-only HasNotes flag.
 */
using System.ComponentModel;

namespace TorraRa.Model.Interfaces;

public interface ISupportsNotes
    : INotifyPropertyChanged
{
    string? Notes { get; set; }
    bool HasNotes { get; }
}
