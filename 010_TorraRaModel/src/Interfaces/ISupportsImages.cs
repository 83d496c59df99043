/*
 * Requires only one member: a HasImages flag telling whether the implementing object holds images.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Serilog;
using TorraRa.Model.Printing;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace TorraRa.Model.Interfaces;

public interface ISupportsImages
{
    bool HasImages { get; }
}
