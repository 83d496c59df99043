/*
 * Keeps saved string definitions keyed by name and links each DependencyObject to them through an
 * attached DefinitionAdapter holding its key, its read and apply delegates and the definition it
 * had at setup. Initialize must run once per object before Save or Reset touch it: a second
 * Initialize throws AlreadyInitializedException, and Save or Reset on an object without an adapter
 * throws NotInitializedException. Save copies each object's current definition into the
 * dictionary, and Reset reapplies the captured default.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BriroZo.Core.Exceptions;

namespace BriroZo.Wpf.Persistence;

public class DefinitionStorage : Dictionary<string, string>
{
    internal static readonly DependencyProperty DefinitionAdapterProperty = DependencyProperty.RegisterAttached(
        "DefinitionAdapter",
        typeof(DefinitionAdapter),
        typeof(DefinitionStorage),
        new FrameworkPropertyMetadata(null));

    [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
    internal static DefinitionAdapter GetDefinitionAdapter(DependencyObject o) =>
        (DefinitionAdapter)o.GetValue(DefinitionAdapterProperty);

    internal static void SetDefinitionAdapter(DependencyObject o, DefinitionAdapter value) =>
        o.SetValue(DefinitionAdapterProperty, value);

    internal static bool IsInitialized(DependencyObject item) => GetDefinitionAdapter(item) != null;

    /// <summary>
    /// readDefinition is called here before any stored value is applied, so DefaultDefinition
    /// records the object's own starting state, which Reset later restores.
    /// </summary>
    public DefinitionStorage Initialize(string key, DependencyObject item, Func<string> readDefinition,
        Action<string> applyDefinition)
    {
        if (IsInitialized(item))
            throw new AlreadyInitializedException(item);

        DefinitionAdapter adapter = new()
        {
            Key = key,
            DefaultDefinition = readDefinition(),
            ReadDefinition = readDefinition,
            ApplyDefinition = applyDefinition
        };

        SetDefinitionAdapter(item, adapter);
        // This runs after the adapter is attached, and the key lookup is given applyDefinition so
        // a definition saved earlier can be pushed onto the object.
        this.TryGetValue(key, applyDefinition);
        return this;
    }

    public void Reset(params DependencyObject[] objects)
    {
        foreach (DependencyObject o in objects)
        {
            DefinitionAdapter adapter = GetDefinitionAdapter(o) ?? throw new NotInitializedException(o.GetType());
            adapter.Reset();
        }
    }

    public void Save(params DependencyObject[] items)
    {
        foreach (DependencyObject o in items)
        {
            DefinitionAdapter adapter = GetDefinitionAdapter(o) ?? throw new NotInitializedException(o.GetType());
            // The indexer overwrites any earlier entry, so if two objects share a key, the one
            // later in the arguments wins.
            this[adapter.Key] = adapter.ReadDefinition();
        }
    }

    internal class DefinitionAdapter
    {
        internal string Key { get; set; }
        internal string DefaultDefinition { get; set; }
        internal Func<string> ReadDefinition { get; set; }
        internal Action<string> ApplyDefinition { get; set; }

        internal void Reset()
        {
            ApplyDefinition(DefaultDefinition);
        }
    }
}
