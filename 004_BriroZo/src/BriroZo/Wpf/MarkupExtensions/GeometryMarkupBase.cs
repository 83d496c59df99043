/*
 * Markup extensions that hand out a geometry described by a GeometrySourceAttribute placed on the
 * concrete subclass T. The static constructor reads that attribute once per T, and the static
 * properties forward to it, so all instances of the same T share one source. ProvideValue returns
 * either the combined geometry or its array of parts, chosen by GeometryType. The nested Set and
 * Part attributes carry sort values.
 */
using BriroZo.Core.Attributes;
using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.Windows;

namespace BriroZo.Wpf.MarkupExtensions
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class GeometryMarkupBase : MarkupExtension
	{
		[AttributeUsage(AttributeTargets.Class, Inherited = false)]
		public class SetAttribute : SortValueAttribute
		{
			/// <summary>
			/// The sort key's name is the given type's nested class path.
			/// </summary>
			public SetAttribute(Type type, int sortValue) : base(type.GetNestedClassPath(), sortValue) { }
		}

		[AttributeUsage(AttributeTargets.Class, Inherited = false)]
		public class PartAttribute : SortValueAttribute
		{
			public PartAttribute(int sortValue) : base(sortValue) { }
		}
	}

	/// <summary>
	/// The self-referencing constraint gives each subclass its own static field and static
	/// constructor.
	/// </summary>
	public abstract class GeometryMarkup<T> : GeometryMarkupBase where T : GeometryMarkup<T>
	{
		public enum GeometryTypeEnum
		{
			Combined,
			Parts,
		}

		public GeometryTypeEnum GeometryType { get; set; } = GeometryTypeEnum.Combined;

		private static readonly GeometrySourceAttribute GeometrySourceAttribute;

		static GeometryMarkup()
		{
			GeometrySourceAttribute = typeof(T).GetRequiredCustomAttribute<GeometrySourceAttribute>();
		}

		public sealed override object ProvideValue(IServiceProvider serviceProvider) => GeometryType is GeometryTypeEnum.Combined ? Geometry : GeometryParts;

		public static System.Windows.Media.Geometry Geometry => GeometrySourceAttribute.Geometry;
		public static System.Windows.Media.Geometry[] GeometryParts => GeometrySourceAttribute.GeometryParts;
		public static Type[] GeometryPartTypes => GeometrySourceAttribute.GeometryPartTypes;
		public static bool IsCompositeGeometry => GeometrySourceAttribute.IsCompositeGeometry;

		protected GeometryMarkup() { }
	}
}
