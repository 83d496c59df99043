/*
 * Registers the code-page encoding provider when the module loads, so Encoding can return code
 * pages beyond the built-in ones.
 */
using System.Runtime.CompilerServices;
using System.Text;

namespace TorraRa.Wpf;

public static class ModuleInitializer
{
	[ModuleInitializer]
	public static void Initialize()
	{
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
	}
}
