using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BriroZo.Core;
using BriroZo.Core.Exceptions;

namespace BriroZo.Wpf.Persistence;

public class DefinitionStorage : Dictionary<string, string>
{
    /// <summary>
    /// The adapter is stored on the item itself, so an item can be set up in only one storage,
    /// whichever comes first; the dictionary holds only text.
    /// </summary>
    internal static readonly DependencyProperty DefinitionAdapterProperty =
        DependencyProperty.RegisterAttached("DefinitionAdapter", typeof(DefinitionAdapter), typeof(DefinitionStorage),
            new FrameworkPropertyMetadata(null));

    [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
    internal static DefinitionAdapter GetDefinitionAdapter(DependencyObject o) =>
        (DefinitionAdapter)o.GetValue(DefinitionAdapterProperty);

    internal static void SetDefinitionAdapter(DependencyObject o, DefinitionAdapter value) =>
        o.SetValue(DefinitionAdapterProperty, value);

    internal static bool IsInitialized(DependencyObject item) => GetDefinitionAdapter(item) is not null;
    
    /// <summary>
    /// Sets up an item to persist its definition under the given key.
    /// The item instance has to be unique over all TKeys.
    /// If a stored definition is found for TKey, it will be instantly applied.
    /// </summary>
    /// <param name="key">a unique identifier of the item in this storage</param>
    /// <param name="item">the item that is to be made persistable</param>
    /// <returns>this storage</returns>
    /// <exception cref="AlreadyInitializedException">if the item has already been initialized</exception>
    public DefinitionStorage Initialize(string key, DependencyObject item, Func<string> readDefinition, Action<string> applyDefinition)
    {
        // A second setup would recapture the default from the current state, so it throws instead.
        if (IsInitialized(item))
        {
            throw new AlreadyInitializedException(item);
        }
        
        // The default is read here, before any stored text is applied, so Reset returns the item
        // to its state at setup time.
        var adapter = new DefinitionAdapter
        {
            Key = key,
            DefaultDefinition = readDefinition(),
            ReadDefinition = readDefinition,
            ApplyDefinition = applyDefinition
        };

        SetDefinitionAdapter(item, adapter);

        this.TryGetValue(key, applyDefinition);
        
        return this;
    }
    
    /// <summary>
    /// Resets the given object to its default XAML definition. This needs the corresponding DP to have memorised it
    /// using <see cref="Initialize"/>.
    /// </summary>
    /// <param name="objects">the things that are to be set to default</param>
    /// <exception cref="NotInitializedException">if this item has not been marked with <see cref="Initialize"/></exception>
    public void Reset(params DependencyObject[] objects)
    {
        // Nothing is rolled back: items before a failing one have already been reset.
        foreach (var o in objects)
        {
            var adapter = GetDefinitionAdapter(o) ?? throw new NotInitializedException(o.GetType());
            adapter.Reset();
        }
    }
    
    /// <summary>
    /// Saves the current definition (settings) as read by the registered reader
    /// on each of the given items into this dictionary.
    /// </summary>
    /// <param name="items">the things whose definition is to be saved</param>
    /// <exception cref="NotInitializedException">if this item has not been marked with <see cref="Initialize"/></exception>
    [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
    public void Save(params DependencyObject[] items)
    {
        foreach (var item in items)
        {
            // As with Reset, items before an uninitialized one are already saved when this throws.
            var adapter = GetDefinitionAdapter(item) ?? throw new NotInitializedException(item.GetType());
            // Items sharing a key overwrite each other, so the last one in the array wins.
            this[adapter.Key] = adapter.ReadDefinition();
        }
    }
    
    internal class DefinitionAdapter
    {
        internal required string Key { get; set; }
        
        internal required string DefaultDefinition { get; set; }
        
        internal required Func<string> ReadDefinition { get; set; }
        
        /// <remarks>will not throw any exceptions when given invalid definitions</remarks>
        internal required Action<string> ApplyDefinition { get; set; }
        
        /// <remarks>essentially the same as calling <see cref="ApplyDefinition"/> with <see cref="DefaultDefinition"/></remarks>
        internal void Reset() => ApplyDefinition(DefaultDefinition);
    }
}
