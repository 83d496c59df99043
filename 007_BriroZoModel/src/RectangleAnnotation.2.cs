/*
 * Rectangle annotation saved under "rectangle", adding nothing to OutlinedShapeAnnotation.
 */
using BriroZo.Core.Json;

namespace BriroZo.Model;

[TypePersistenceKey("rectangle")]
public sealed class RectangleAnnotation :
    OutlinedShapeAnnotation
{ }
