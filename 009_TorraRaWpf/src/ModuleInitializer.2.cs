/*
 * Registers the code-pages encoding provider at module load, so code-page encodings become
 * available through Encoding.
 */
using System.Runtime.CompilerServices;
using System.Text;

namespace TorraRa.Wpf
{
    public static class ModuleInitializer
    {
        [ModuleInitializer]
        public static void Initialize()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }
    }
}
