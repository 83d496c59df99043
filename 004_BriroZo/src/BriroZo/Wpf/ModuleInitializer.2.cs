/*
 * Runs once when the assembly loads, before its other code. It registers a color type converter
 * and adds the annotated-image JSON converter to the shared default serializer settings.
 */
using System.Runtime.CompilerServices;
using BriroZo.Core.Json;
using BriroZo.Wpf.TypeConverters;
using BriroZo.Wpf.ViewModels;

namespace BriroZo.Wpf
{
	public static class ModuleInitializer
	{
		[ModuleInitializer]
		public static void Initialize()
		{
			System.Diagnostics.Debug.WriteLine("BriroZo.Wpf Initializer Run");

			ColorInfoToColorTypeConverter.Register();
			Defaults.SerializerSettings.Converters.AddMany
			(
				new AnnotatedImageVM.Converter()
			);
		}
	}
}
