#region

using BriroZo.Core.Search;
using TorraRa.Model;
using System;
using System.Windows;
using System.Windows.Markup;

#endregion

namespace TorraRa.Wpf.MarkupExtensions;

/// <summary>
/// Represents a HierarchicalSearchResultInfo&lt;ContextItem&gt; in a template.
/// </summary>
public class ContextItemHierarchicalSearchResultInfo : TypeExtension
{
    /// <summary>
    /// Lets XAML key a template to the nested generic Result type, which XAML cannot name directly.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider) =>
        // ReSharper disable once RedundantNameQualifier
        new DataTemplateKey(typeof(HierarchicalSearch<ContextItem>.Result));
}
