/*
 * ObservableCollection that passes every insert, and every set that changes a slot, through
 * CanInsertItem. That check rejects null unless AllowsNulls and duplicates unless
 * AllowsDuplicates, and the exception it supplies is thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriroZo.Core.Exceptions;

namespace BriroZo.Core.Collections;

public class RestrictingObservableCollection<T> : ObservableCollection<T>
{
    public bool AllowsNulls { get; }
    public bool AllowsDuplicates { get; }

    /// <summary>
    /// Subclasses can add rules here; InsertItem and SetItem throw the exception given back, or
    /// InvalidOperationException when none is given.
    /// </summary>
    public virtual bool CanInsertItem(T item, out Exception? failureException)
    {
        if (item is null && !AllowsNulls)
        {
            failureException = new NullsNotSupportedException();
            return false;
        }

        // Contains decides what a duplicate is, so the collection's default equality applies.
        if (!AllowsDuplicates && Contains(item))
        {
            failureException = new DuplicatesNotSupportedException();
            return false;
        }

        failureException = null;
        return true;
    }

    protected override void InsertItem(int index, T item)
    {
        if (!CanInsertItem(item, out Exception? ex))
            throw ex ?? new InvalidOperationException("CanInsertItem returned false");

        base.InsertItem(index, item);
    }

    protected override void SetItem(int index, T item)
    {
        // Setting a slot to the value it already holds skips the checks, so it can't fail as a
        // duplicate of itself.
        if (!EqualityComparer<T>.Default.Equals(this[index], item) && !CanInsertItem(item, out Exception? ex))
            throw ex ?? new InvalidOperationException("CanInsertItem returned false");

        base.SetItem(index, item);
    }
}
