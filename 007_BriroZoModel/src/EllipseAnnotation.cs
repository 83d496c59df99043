/*
 * Ellipse annotation persisted under "ellipse"; every property is inherited.
 */
using BriroZo.Core.Json;

namespace BriroZo.Model;

[TypePersistenceKey("ellipse")]
public class EllipseAnnotation : OutlinedShapeAnnotation;
