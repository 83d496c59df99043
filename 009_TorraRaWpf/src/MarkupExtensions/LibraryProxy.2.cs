#region

using TorraRa.Model;
using System;
using System.Windows;
using System.Windows.Markup;

#endregion

namespace TorraRa.Wpf.MarkupExtensions;

/// <summary>
/// Provides the data template key for the context proxy of a Library.
/// </summary>
public class LibraryProxy : TypeExtension
{
    /// <summary>
    /// Yields a type key, so a template declared with it applies to Library context proxies.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider) =>
        // ReSharper disable once RedundantNameQualifier
        new DataTemplateKey(typeof(ContextManager<Library, LibraryManager>.ContextProxy));
}
