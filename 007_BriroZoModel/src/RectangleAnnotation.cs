/*
 * Rectangle annotation persisted under "rectangle"; every property is inherited.
 */
using BriroZo.Core.Json;

namespace BriroZo.Model;

[TypePersistenceKey("rectangle")]
public sealed class RectangleAnnotation : OutlinedShapeAnnotation;
