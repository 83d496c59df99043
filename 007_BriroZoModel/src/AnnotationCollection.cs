/*
 * Observable list of annotations whose JSON is handled by HeterogeneousItemsConverter, so one list
 * can mix annotation subclasses marked with TypePersistenceKey.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using BriroZo.Core.Json;

namespace BriroZo.Model;

[JsonConverter(typeof(HeterogeneousItemsConverter<Annotation>))]
public class AnnotationCollection : ObservableCollection<Annotation>
{
    public AnnotationCollection()
    {
    }

    public AnnotationCollection(IEnumerable<Annotation> annotations) : base(annotations)
    {
    }
}
