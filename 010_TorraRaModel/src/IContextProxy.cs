/*
 * Exposes a context's name, type name, backing file and optional last-access time, and lets the
 * context be saved.
 */
using System;

namespace TorraRa.Model;

public interface IContextProxy
{
    string Name { get; }
    DateTime? LastAccessed { get; }
    string ContextTypeName { get; }
    System.IO.FileInfo ContextFile { get; }

    void Save();
}
