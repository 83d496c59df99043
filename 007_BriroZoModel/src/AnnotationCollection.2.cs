/*
 * Observable list of annotations, serialized by HeterogeneousItemsConverter<Annotation> because
 * its items can be different derived annotation types.
 */
using System.Collections.ObjectModel;

using BriroZo.Core.Json;

using Newtonsoft.Json;

namespace BriroZo.Model;

[JsonConverter(typeof(HeterogeneousItemsConverter<Annotation>))]
public class AnnotationCollection :
    ObservableCollection<Annotation>
{
    public AnnotationCollection() { }

    public AnnotationCollection(IEnumerable<Annotation> annotations)
        : base(annotations) { }
}
