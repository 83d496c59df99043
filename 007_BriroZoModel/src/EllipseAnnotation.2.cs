/*
 * Ellipse annotation saved under "ellipse", adding nothing to OutlinedShapeAnnotation.
 */
using BriroZo.Core.Json;

namespace BriroZo.Model;

[TypePersistenceKey("ellipse")]
public class EllipseAnnotation :
    OutlinedShapeAnnotation
{ }
