/*
 * Markup extension that yields the data template key for HierarchicalSearch<ContextItem>.Result,
 * so XAML can key a template to that nested generic type.
 */
using BriroZo.Core.Search;
using TorraRa.Model;
using System;
using System.Windows;
using System.Windows.Markup;

namespace TorraRa.Wpf.MarkupExtensions;

public class ContextItemHierarchicalSearchResultInfo : TypeExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return new DataTemplateKey(typeof(HierarchicalSearch<ContextItem>.Result));
    }
}
