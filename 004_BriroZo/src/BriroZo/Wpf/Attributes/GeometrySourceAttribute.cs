/*
 * Attaches WPF path geometry to a code element, either parsed from path markup or combined from
 * the attributes of other types. A single part type reuses that part's frozen geometry as is.
 * Several part types are collected into one frozen GeometryGroup and flagged as composite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace BriroZo.Wpf.Attributes;

[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
public class GeometrySourceAttribute : Attribute {
	public readonly Geometry Geometry;
	public readonly Geometry[] GeometryParts;
	public readonly Type[] GeometryPartTypes;
	public readonly bool IsCompositeGeometry;

	public GeometrySourceAttribute(string source) {
		// The parsed geometry is frozen in place, so it can be shared across threads and elements.
		Geometry = Geometry.Parse(source).FreezeInPlace();
		GeometryParts = [Geometry];
		GeometryPartTypes = [GetType()];
		IsCompositeGeometry = false;
	}

	public GeometrySourceAttribute(params Type[] geometryPartTypes) {
		if (geometryPartTypes.Length == 0) {
			throw new InvalidOperationException("You must specify at least one type");
		}

		// Each listed type must carry its own GeometrySourceAttribute. A part that is itself
		// composite contributes its combined Geometry.
		IEnumerable<GeometrySourceAttribute> attributes = geometryPartTypes.Select(type => type.GetRequiredCustomAttribute<GeometrySourceAttribute>());
		GeometryParts = attributes.Select(a => a.Geometry).ToArray();
		GeometryPartTypes = geometryPartTypes;
		// With one type, for example, GeometryParts has length 1 and that part's geometry is used
		// directly.
		if (GeometryParts.Length != 1) {
			Geometry = new GeometryGroup().AddMany(GeometryParts).FreezeInPlace();
			IsCompositeGeometry = true;
		} else {
			Geometry = GeometryParts[0];
			IsCompositeGeometry = false;
		}
	}
}
