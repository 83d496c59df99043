/*
 * Collects named preset values by reflection. GetPresets scans the public static fields of T whose
 * type is exactly T and that carry PresetAttribute. It wraps each one as a name/value Preset and
 * returns them in a read-only PresetsCollection. The collection finds presets by field name or by
 * value, comparing values with T's IEquatable equality.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace BriroZo.Core.Attributes;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class PresetAttribute : Attribute
{
    public static PresetsCollection<T> GetPresets<T>() where T : IEquatable<T>
    {
        Preset<T>[] presets = typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                                     .Where(fieldInfo => fieldInfo.FieldType == typeof(T))
                                     .Where(fieldInfo => fieldInfo.GetCustomAttributes<PresetAttribute>().Any())
                                     .Select(fieldInfo => new Preset<T>(fieldInfo.Name, (T)fieldInfo.GetValue(null)!))
                                     .ToArray();
        return new PresetsCollection<T>(presets);
    }
}

public class PresetsCollection<T> : ReadOnlyCollection<Preset<T>> where T : IEquatable<T>
{
    public PresetsCollection(params Preset<T>[] presets) : base(presets.ToList()) { }

    /// <summary>
    /// Names must match exactly, case included, and First throws InvalidOperationException when no
    /// preset matches.
    /// </summary>
    public Preset<T> this[string name]
        => this.First(preset => preset.Name.Equals(name));
    /// <summary>
    /// When several presets hold equal values, the first one wins; TryGetValue is the form that
    /// doesn't throw.
    /// </summary>
    public Preset<T> this[T value]
        => this.First(preset => value.Equals(preset.Value));

    public bool TryGetValue(T value, out Preset<T>? preset)
    {
        preset = this.FirstOrDefault(x => value.Equals(x.Value));
        return preset is not null;
    }
}

/// <summary>
/// This class exposes a single tuple type for static const fields and this static class
/// The <see cref="PresetAttribute"/> can be used to expose enums and classes too
/// </summary>
public class Preset<T>
{
    public readonly string Name;
    public readonly T Value;

    public Preset(string name, T value)
    {
        Name = name;
        Value = value;
    }

    /// <summary>
    /// A null Value prints as an empty string.
    /// </summary>
    public override string ToString() => Value?.ToString() ?? string.Empty;
}
