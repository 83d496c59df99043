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
        /// PDFsharp's core build finds no fonts by itself: before the first document is rendered on
        /// the Windows host, its built-in Windows font resolver is switched on.
        /// </summary>
        [ModuleInitializer]
        public static void Initialize()
        {
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        }
    }
}
