/*
 * Adds sorting by a property to BindingList<T> so that bound controls can sort it. ApplySortCore
 * records the property and direction, sorts the backing list with Compare and raises a Reset
 * change. Sort first looks up the property by name. RemoveSortCore only clears the recorded state
 * and leaves the items in their sorted order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace DRARORO.Utilities
{
    public class SortableBindingList<T> : BindingList<T> where T : class
    {
        protected bool mSorted = false;
        protected ListSortDirection mSortDirection = ListSortDirection.Ascending;
        protected PropertyDescriptor mSortProperty;

        public void Sort(string field, ListSortDirection sortDirection)
        {
            // The properties are read from the first item, so an empty list stays unsorted and a
            // name with no matching property is ignored.
            if (Count > 0)
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(Items[0]);
                PropertyDescriptor prop = properties.Find(field, false);
                if (prop != null)
                    ApplySortCore(prop, sortDirection);
            }
        }

        #region BindingList<T> overrides

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return mSorted; } }
        protected override ListSortDirection SortDirectionCore { get { return mSortDirection; } }
        protected override PropertyDescriptor SortPropertyCore { get { return mSortProperty; } }
        protected override void RemoveSortCore()
        {
            // Clear the sorted state
            mSortDirection = ListSortDirection.Ascending;
            mSortProperty = null;
            mSorted = false;
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // Set the sorted state
            mSortProperty = prop;
            mSortDirection = direction;

            // Sorting needs the backing store to be a List<T>. Otherwise the items stay where they
            // are and IsSortedCore reports false, but the Reset event is still raised.
            List<T> itemsList = this.Items as List<T>;
            if (itemsList != null)
            {
                itemsList.Sort(Compare);
                mSorted = true;
            }
            else
                mSorted = false;

            // Always raise the ListChanged event
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        #endregion
        private int Compare(T a, T b)
        {
            int? result = null;
            // A null item or a null property value sorts before any non-null value, and two nulls
            // are equal. Otherwise IComparable is used, then Equals, then a string comparison of
            // ToString. With values 3 and null, the result is 1, so null comes first.
            object valueA = a == null ? null : mSortProperty.GetValue(a);
            object valueB = b == null ? null : mSortProperty.GetValue(b);
            if (valueA == null)
                result = valueB == null ? 0 : -1;
            if (result == null && valueB == null)
                result = 1;
            if (result == null && valueA is IComparable)
                result = ((IComparable)valueA).CompareTo(valueB);

            if (result == null && valueA.Equals(valueB))
                result = 0;

            if (result == null)
                result = valueA.ToString().CompareTo(valueB.ToString());

            // For a descending sort, the comparison is negated.
            return mSortDirection == ListSortDirection.Ascending ? result.Value : -result.Value;

        }

    }
}
