using System.Runtime.CompilerServices;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using PdfSharp.Fonts;
using static MigraDoc.DocumentObjectModel.Colors;

namespace BriroZo.Printing
{
    public static class ModuleInitializer
    {
        /// <summary>
        /// The body is empty, so loading the module has no side effect.
        /// </summary>
        [ModuleInitializer]
        public static void Initialize()
        {
        }
    }
}
