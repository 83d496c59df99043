using System.Collections;
using System.Collections.Specialized;
using System.Windows.Data;
using BriroZo.Wpf.Collections;
using BriroZo.Wpf.Placeholders;

namespace BriroZo.Wpf.Collections;

/// <summary>
/// Solution for no items placeholder problem (https://stackoverflow.com/q/5774348/13351284).
/// See below for example
/// </summary>
/// <typeparam name="TCollection">Type of source collection. Should implement <see cref="IEnumerable"/> and <see cref="INotifyCollectionChanged"/>.</typeparam>
/// <example>
/// <code>
/// Source:
/// &lt;DataGrid x:Name="DgDatabase"/&gt;
/// 
/// 1. Option:
/// //Create wrapper
/// var wrapper = await _actions.SearchDatabases()
///                             .WithNoItemsPlaceholder(FlexMessages.NoDatabaseResults);
/// //Set items source
/// DgDatabase.ItemsSource = wrapper;
/// 
/// 2. Option (Extension method):
/// //Set items source
/// DgDatabase.ItemsSource = await _actions.SearchDatabases()
///                                        .WithNoItemsPlaceholder(FlexMessages.NoDatabaseResults);
/// 
/// FlexMessages is a resources class with source 'Properties/FlexMessages.resx'
/// 
/// 3. Option (XAML):
/// 
/// &lt;UserControl.Resources>
///     &lt;vm:FlexMessages x:Key="FlexMessages"/>
/// &lt;/UserControl.Resources>
/// 
/// //Create wrapper
/// &lt;CollectionWithNoItemsPlaceholder x:Key="DatabasesWithPlaceholder"
///                                    SourceCollection="{Binding}" 
///                                    NoItemsText="{Static FlexMessages.NoDatabaseResults}"/>
/// 
/// //Set items source
/// &lt;DataGrid x:Name="DgDatabase"
///           ItemsSource="{StaticResource DatabasesWithPlaceholder}"/>
/// </code>
/// </example>
public class CollectionWithNoItemsPlaceholder<TCollection> : CompositeCollection
    where TCollection : IEnumerable, INotifyCollectionChanged
{
    #region CONSTRUCTORS
    /// <summary>
    /// Uses the fixed text "No Items"; associatedObject is handed to the placeholder unchanged.
    /// </summary>
    public CollectionWithNoItemsPlaceholder(TCollection sourceCollection, object? associatedObject = null)
        : this(sourceCollection, new NoItemsPlaceholder("No Items", associatedObject))
    { }

    public CollectionWithNoItemsPlaceholder(TCollection sourceCollection, string noItemsText, object? associatedObject = null)
        : this(sourceCollection, new NoItemsPlaceholder(noItemsText, associatedObject))
    { }

    /// <summary>
    /// Main constructor; the other two build a NoItemsPlaceholder and end up here. The
    /// CollectionChanged handler below captures this wrapper, so the wrapper lives at least as long
    /// as the source does.
    /// </summary>
    public CollectionWithNoItemsPlaceholder(TCollection sourceCollection, NoItemsPlaceholder noItemsPlaceholder)
    {
        SourceCollection = sourceCollection;
        NoItemsPlaceholder = noItemsPlaceholder;

        //Add source to items
        this.AddCollections(sourceCollection);

        // Set the initial state before subscribing, so a source that is already empty shows the
        // placeholder at once.
        UpdatePlaceholder();

        //Handle source collection change
        SourceCollection.CollectionChanged += (s, e) => UpdatePlaceholder();
    }
    #endregion

    #region PROPERTIES
    public TCollection SourceCollection { get; }
    public NoItemsPlaceholder NoItemsPlaceholder { get; }
    #endregion

    #region METHODS
    #region Other
    /// <summary>
    /// Runs on every change of the source. The placeholder sits after the source items, so when the
    /// source is empty it is the only item shown.
    /// </summary>
    void UpdatePlaceholder()
    {
        var hasNoItems = !SourceCollection.Any();
        // Removal is attempted whenever the source has any item, whether or not the placeholder is
        // present.
        if (!hasNoItems) Remove(NoItemsPlaceholder);
        else
        {
            // The Contains check keeps repeated empty-state changes from adding the placeholder
            // twice.
            if (!Contains(NoItemsPlaceholder)) Add(NoItemsPlaceholder);
        }
    }
    #endregion
    #endregion
}

/// <summary>
/// Shorthands for the three constructors, so a source can be wrapped inline in an ItemsSource
/// assignment.
/// </summary>
public static class CollectionWrapperExtensions
{
    public static CollectionWithNoItemsPlaceholder<TCollection> WithNoItemsPlaceholder<TCollection>
        (this TCollection sourceCollection, object? associatedObject = null)
        where TCollection : IEnumerable, INotifyCollectionChanged
            => new (sourceCollection, associatedObject);
        
    public static CollectionWithNoItemsPlaceholder<TCollection> WithNoItemsPlaceholder<TCollection>
        (this TCollection sourceCollection, string noItemsText, object? associatedObject = null)
        where TCollection : IEnumerable, INotifyCollectionChanged
            => new (sourceCollection, noItemsText, associatedObject);
    
    public static CollectionWithNoItemsPlaceholder<TCollection> WithNoItemsPlaceholder<TCollection>
        (this TCollection sourceCollection, NoItemsPlaceholder noItemsPlaceholder)
        where TCollection : IEnumerable, INotifyCollectionChanged
            => new (sourceCollection, noItemsPlaceholder);
}
