/*
 * Markup extension that yields the data template key for the Library context proxy,
 * ContextManager<Library, LibraryManager>.ContextProxy.
 */
using TorraRa.Model;
using System;
using System.Windows;
using System.Windows.Markup;

namespace TorraRa.Wpf.MarkupExtensions;

public class LibraryProxy : TypeExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return new DataTemplateKey(typeof(ContextManager<Library, LibraryManager>.ContextProxy));
    }
}
