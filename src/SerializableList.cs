/*
 * Extends List<T> so an edited list can report changes to the objects that own it and pass that
 * ownership on to its elements. Owners are kept as (parent, member name) pairs. The hiding Add,
 * Insert, Remove, Clear and indexer members register those owners on any element that implements
 * IHasParent, then notify every owner. An editor can show the list as "count: N", resize it by
 * setting that text, read a copy of its items and write single items back through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DRARORO
{
    // List that implements IGetSetString for use with AMP editor, and IHasParent for serialization.
    public class SerializableList<T> : List<T>, IHasParent, IGetSetString
    {
        /// <summary>
        /// Owners of this list; elements added later get this list as a parent once under each
        /// owner's member name.
        /// </summary>
        private List<ParentData> mParents = new List<ParentData>();

        public virtual UITypeEditor GetCustomEditor()
        {
            return null;
        }

        /// <summary>
        /// Holds the copy last made by GetList; ConvertAll builds a new list, so edits to it do not
        /// reach this one.
        /// </summary>
        IList<object> savedList;
        public IList<object> GetList()
        {
            savedList = this.ConvertAll(delegate(T item) { return (object)item; });
            return savedList;
        }

        public ValueIndexCallback GetOnSetCallback()
        {
            return OnSetCallback;
        }

        /// <summary>
        /// Same as the int indexer after an unchecked cast; an index above int.MaxValue becomes
        /// negative and List&lt;T&gt; throws.
        /// </summary>
        public T this[uint index]
        {
            get
            {
                return base[(int)index];
            }
            set
            {
                var oldValue = base[(int)index];
                base[(int)index] = value;
                if (base[(int)index] is IHasParent)
                {
                    AddParentsToChild((IHasParent)base[(int)index]);
                }
                // The empty member name has no effect, because MemberValueChanged sends each owner
                // its own member name instead.
                MemberValueChanged(oldValue, base[(int)index], "");
            }
        }

        /// <summary>
        /// Declared with new, so it runs only through a SerializableList reference; calls through
        /// List&lt;T&gt; or IList&lt;T&gt; reach the base indexer and notify nobody.
        /// </summary>
        public new T this[int index]
        {
            get
            {
                return base[(int)index];
            }
            set
            {
                var oldValue = base[(int)index];
                base[(int)index] = value;
                if (base[(int)index] is IHasParent)
                {
                    AddParentsToChild((IHasParent)base[(int)index]);
                }
                MemberValueChanged(oldValue, base[(int)index], "");
            }
        }

        /// <summary>
        /// A value that is not a T, null included, stores default(T) at index i instead of
        /// throwing.
        /// </summary>
        public void OnSetCallback(object o, int i)
        {
            if (o is T)
            {
                this[i] = (T)o;
            }
            else
            {
                this[i] = default(T);
            }
        }

        public object GetDisplayString()
        {
            return "count: " + this.Count;
        }

        public void SetFromStringDisplay(string str)
        {
            // Accepts text with or without the "count: " prefix. For example "count: 3" drops the
            // last two items of a five-item list and appends two new items to a one-item list.
            str = str.Replace("count: ", "");
            try
            {
                int newCount = Convert.ToInt32(str, 10);

                // Counts outside 0 to 100 are ignored silently, as is text that fails to parse.
                if (newCount < 0)
                {
                    return;
                }
                if (newCount > 100)
                {
                    return;
                }

                // Owners are notified once at the end, only if the count changed; the base methods
                // keep each added or removed item from notifying on its own.
                bool changed = (Count != newCount);
                if (Count > newCount)
                {
                    base.RemoveRange(newCount, Count - newCount);
                }

                while (Count < newCount)
                {
                    T def = default(T);
                    // Only reference types get here; a type without a parameterless constructor
                    // throws, and the catch below swallows it, keeping items already appended with
                    // no notification.
                    if (def == null)
                    {
                        if (typeof(T) == typeof(String)) def = (T)"".Clone();
                        else def = (T)Activator.CreateInstance(typeof(T));
                        if (def is IHasParent)
                        {
                            AddParentsToChild((IHasParent)def);
                        }
                    }
                    base.Add(def);
                }

                if (changed) ListContentsChanged();
            }
            catch
            {

            }

        }

        private void ListContentsChanged()
        {
            foreach (ParentData p in mParents)
            {
                // Sends the list itself as both old and new value, under each owner's member name.
                p.ParentClass.MemberValueChanged(this, this, p.MemberName);
            }
        }

        public new void Add(T item)
        {
            if (item is IHasParent)
            {
                AddParentsToChild((IHasParent)item);
            }
            base.Add(item);
            ListContentsChanged();
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                if (item is IHasParent)
                {
                    AddParentsToChild((IHasParent)item);
                }
            }
            base.AddRange(collection);
            ListContentsChanged();
        }

        public new void Clear()
        {
            base.Clear();
            ListContentsChanged();
        }

        public new void Insert(int index, T item)
        {
            if (item is IHasParent)
            {
                AddParentsToChild((IHasParent)item);
            }
            base.Insert(index, item);
            ListContentsChanged();
        }

        public new void InsertRange(int index, IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                if (item is IHasParent)
                {
                    AddParentsToChild((IHasParent)item);
                }
            }
            base.InsertRange(index, collection);
            ListContentsChanged();
        }

        public new bool Remove(T item)
        {
            // Owners are notified even when item was not found.
            bool removed = base.Remove(item);
            ListContentsChanged();
            return removed;
        }

        public new int RemoveAll(Predicate<T> match)
        {
            int removed = base.RemoveAll(match);
            ListContentsChanged();
            return removed;
        }

        public new void RemoveAt(int index)
        {
            base.RemoveAt(index);
            ListContentsChanged();
        }

        public new void RemoveRange(int index, int count)
        {
            base.RemoveRange(index, count);
            ListContentsChanged();
        }

        // Default Constructor
        public SerializableList()
            : base()
        {
        }

        /// <summary>
        /// Runs before any owner exists, so items get no parents and no one is notified; each slot
        /// gets its own new instance.
        /// </summary>
        public SerializableList(int count)
        {
            for (int i = 0; i < count; ++i)
            {
                this.Add((T)Activator.CreateInstance(typeof(T)));
            }
        }

        /// <summary>
        /// Every slot holds the same value, which for a reference type is one shared object.
        /// </summary>
        public SerializableList(T value, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                this.Add(value);
            }
        }

        // Function to add parents to added children
        private void AddParentsToChild(IHasParent child)
        {
            foreach (ParentData parent in mParents)
            {
                // The child records this list, not the list's owner, as its parent, so its change
                // reports go through this list's MemberValueChanged first.
                child.AddParent(this, parent.MemberName);
            }
        }

        // Implement interface IHasParent
        public List<ParentData> GetParents()
        {
            return mParents;
        }

        public void AddParent(IHasParent parent, string memberName)
        {
            ParentData newParent = new ParentData(parent, memberName);
            // ParentData equality decides duplicates, so a pair registered twice is stored once.
            if (mParents.Contains(newParent)) return;
            mParents.Add(newParent);
        }

        public bool MemberValueChanged(object oldValue, object newValue, string memberName)
        {
            // Stops at the first owner that returns true; later owners are not told.
            foreach (ParentData parent in mParents)
            {
                if (parent.ParentClass.MemberValueChanged(oldValue, newValue, parent.MemberName)) return true;
            }
            return false;
        }
    }
}
