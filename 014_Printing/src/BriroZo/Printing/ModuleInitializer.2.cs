/*
 * Writes a debug trace line from a module initializer, which the runtime runs once before other
 * code in this assembly.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace BriroZo.Printing
{
    public static class ModuleInitializer
    {
        [ModuleInitializer]
        public static void Initialize()
        {
            Debug.WriteLine("BriroZo.Printing Initializer Run");
        }
    }
}
