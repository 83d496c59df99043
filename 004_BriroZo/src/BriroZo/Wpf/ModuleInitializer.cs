/*
 * Runs once when the module is initialized. It registers the color type converter and adds the
 * AnnotatedImageVM JSON converter to the default serializer settings.
 */
using System.Runtime.CompilerServices;
using BriroZo.Core.Json;
using BriroZo.Wpf.TypeConverters;
using BriroZo.Wpf.ViewModels;

namespace BriroZo.Wpf;

public static class ModuleInitializer
{
    [ModuleInitializer]
    public static void Initialize()
    {
        ColorInfoToColorTypeConverter.Register();

        Defaults.SerializerSettings.Converters.AddMany([
            new AnnotatedImageVM.Converter()
        ]);
    }
}
