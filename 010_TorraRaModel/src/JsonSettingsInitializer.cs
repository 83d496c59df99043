using System.Runtime.CompilerServices;
using BriroZo.Core.Json;
using Newtonsoft.Json;

namespace TorraRa.Model;

/// <summary>
/// The model reads and writes its files, clones and clipboard data through JsonConvert's default
/// settings: these are BriroZo.Core's shared settings, to which BriroZo.Wpf adds the converter that
/// creates its AnnotatedImageVM for each AnnotatedImage (whose constructor is protected).
/// </summary>
internal static class JsonSettingsInitializer
{
    [ModuleInitializer]
    internal static void Initialize() => JsonConvert.DefaultSettings ??= () => Defaults.SerializerSettings;
}
