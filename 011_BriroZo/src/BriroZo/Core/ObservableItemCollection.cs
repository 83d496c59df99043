using System.Collections.ObjectModel;
using System.ComponentModel;

namespace BriroZo.Core;

/// <summary>
/// An ObservableCollection that also listens to its items: a property change of any item it holds
/// reaches OnItemPropertyChanged, which raises ItemPropertyChanged with the item as sender.
/// </summary>
public class ObservableItemCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? ItemPropertyChanged;

    protected virtual void OnItemPropertyChanged(T item, PropertyChangedEventArgs e) => ItemPropertyChanged?.Invoke(item, e);

    private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs e) => OnItemPropertyChanged((T)sender!, e);

    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        item.PropertyChanged += Item_PropertyChanged;
    }

    protected override void SetItem(int index, T item)
    {
        this[index].PropertyChanged -= Item_PropertyChanged;
        base.SetItem(index, item);
        item.PropertyChanged += Item_PropertyChanged;
    }

    protected override void RemoveItem(int index)
    {
        this[index].PropertyChanged -= Item_PropertyChanged;
        base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
        foreach (var item in this)
            item.PropertyChanged -= Item_PropertyChanged;
        base.ClearItems();
    }
}
