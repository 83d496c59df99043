/*
 * Markup extensions that hand out geometry declared on the concrete extension type.
 * GeometryMarkupBase carries two attributes that attach sort values to classes. GeometryMarkup<T>
 * reads a GeometrySourceAttribute from T into a static field once per closed generic type.
 * ProvideValue then returns either the single combined Geometry or the array of parts, depending
 * on GeometryType.
 */
using BriroZo.Core.Attributes;
using BriroZo.Core;
using System.Windows.Markup;
using System.Windows.Media;
using System.ComponentModel;
using BriroZo.Wpf.Attributes;

namespace BriroZo.Wpf.MarkupExtensions
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class GeometryMarkupBase : MarkupExtension
    {
        [AttributeUsage(AttributeTargets.Class, Inherited = false)]
        public class SetAttribute : SortValueAttribute
        {
            /// <summary>
            /// The attribute key is the nested class path of the given type, paired with the sort
            /// value.
            /// </summary>
            public SetAttribute(Type type, int sortValue) : base(type.GetNestedClassPath(), sortValue)
            {
            }
        }
        [AttributeUsage(AttributeTargets.Class, Inherited = false)]
        public class PartAttribute : SortValueAttribute
        {
            public PartAttribute(int sortValue) : base(sortValue)
            {
            }
        }

    }
    /// <summary>
    /// The constraint makes T the deriving class itself, so each subclass gets its own static
    /// attribute field.
    /// </summary>
    public abstract class GeometryMarkup<T> : GeometryMarkupBase where T : GeometryMarkup<T>
    {
        public enum GeometryTypeEnum
        {
            Combined,
            Parts
        }

        /// <summary>
        /// The field is initialized once per T on first use; if the lookup throws, the error
        /// surfaces as a TypeInitializationException.
        /// </summary>
        private static GeometrySourceAttribute GeometrySourceAttribute = typeof(T).GetRequiredCustomAttribute<GeometrySourceAttribute>();
        public static Geometry Geometry => GeometrySourceAttribute.Geometry;
        public static Geometry[] GeometryParts => GeometrySourceAttribute.GeometryParts;
        public static Type[] GeometryPartTypes => GeometrySourceAttribute.GeometryPartTypes;
        public static bool IsCompositeGeometry => GeometrySourceAttribute.IsCompositeGeometry;

        public GeometryTypeEnum GeometryType { get; set; }

        public sealed override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Any value other than Combined, which is only Parts here, returns the parts array
            // instead of the single geometry.
            if (GeometryType != GeometryTypeEnum.Combined)
                return GeometryParts;
            return Geometry;
        }
    }
}
