/*
 * Hosts one list editor in an expandable container and keeps the list and its per-item child
 * editors in step. CreateEditors builds the editor, subscribes to its size-change event, and
 * starts expanded only for short lists. Size changes flow into SetListSize, which appends default
 * items (optionally of a user-chosen subtype) or trims from the end, adding or removing one child
 * editor per item before refreshing the form. RemoveItem deletes a single item and its editor the
 * same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace DRARORO
{
    public class ListValueEditorContainer : ExpandableValueEditorContainer
    {
        public ListValueEditorContainer()
        {
            // Double-buffered user painting reduces flicker while the panel redraws.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        #region Methods
        protected override void CreateEditors(PropertyAttributes attribs, System.Object owningObject, System.Reflection.PropertyInfo propertyInfo, int index)
        {
            mValueEditor = new ListValueEditor();
            ((ListValueEditor)mValueEditor).Initialize(mPropertyInfo, mOwningObject, PropertyIndex);
            ((ListValueEditor)mValueEditor).ListSizeChanged += new ListValueEditor.listSizeChanged(ListValueEditorPanel_ListSizeChanged);
            mValueEditor.Container = this;
            panelEditor.Controls.Add(mValueEditor as Control);

            IList collection = mValueEditor.Value as IList;
            {
                // Lists of three or fewer items start expanded, so Count 3 gives true and Count 4
                // gives false.
                SetInitialExpandedState(collection.Count <= 3, owningObject, propertyInfo, index);
            }
        }
        #endregion
        #region Events Handlers
        void ListValueEditorPanel_ListSizeChanged(System.Object sender, ListSizeChangedEventArgs e)
        {
            {
                SetListSize(e.NewListSize);
            }
        }

        /// <summary>
        /// Compares two types by their full name. Used for sorting type lists.
        /// </summary>
        private static int CompareTypes(Type a, Type b)
        {
            return a.FullName.CompareTo(b.FullName);
        }
        #endregion
        #region Public methods

        public void SetListSize(int count)
        {
            // Only generic lists are resized: the first generic argument is the element type, and
            // a non-generic collection is left unchanged.
            IList collection = mValueEditor.Value as IList;
            Type t = collection.GetType();
            Type genericType = null;
            Type[] types = t.GetGenericArguments();
            if (types.Length > 0)
            {
                genericType = types[0];

                if (count > collection.Count)
                {
                    // When growing a selectable list, the user picks one subtype, and every added
                    // item uses it; cancelling returns before any item is added or removed.
                    if (mAttribs.SelectableType == true)
                    {
                        List<Type> validTypes = HPSerializable.GetSubclassTypes(genericType);
                        // make sure types are in consistent order (use type name
                        // because it's a string, and string comparisons are stable
                        // across runs - hash codes are not)
                        validTypes.Sort(new Comparison<Type>(CompareTypes));
                        List<String> typeNames = new List<String> { };
                        foreach (Type type in validTypes)
                        {
                            typeNames.Add(type.ToString());
                        }

                        ListSelectionDialog listSelection = new ListSelectionDialog();
                        listSelection.ControlBox = true;
                        listSelection.populateList(typeNames);

                        if (listSelection.ShowDialog() == DialogResult.OK)
                        {
                            // The selected index maps straight into validTypes because typeNames
                            // was filled in the same sorted order.
                            genericType = validTypes[listSelection.selectedIndex];
                            listSelection.Dispose();
                        }
                        else
                        {
                            listSelection.Dispose();
                            return;
                        }
                    }
                }
                // Records whether the size really changes, so the form is refreshed only when
                // items were added or removed.
                bool callUpdateControl = !(count == collection.Count);
                while (count > collection.Count)
                {
                    int newIndex = collection.Count;
                    // String has no parameterless constructor, so it gets an empty string; every
                    // other element type needs one.
                    object defaultValue = genericType == typeof(string) ? "" : Activator.CreateInstance(genericType);
                    collection.Add(defaultValue);

                    // newIndex was read before Add, so it is the appended item's index; growing
                    // Count 2 to 4 creates editors for indexes 2 and 3.
                    CreateEditorForProperty(mOwningObject, mPropertyInfo, newIndex, mChangeCallback);
                }
                while (count < collection.Count)
                {
                    // Items go from the end, so shrinking 5 to 3 removes index 4, then 3, each
                    // with its child editor.
                    int focusIndex = collection.Count - 1;
                    collection.RemoveAt(focusIndex);
                    RemoveChild(focusIndex);
                }
                if (callUpdateControl)
                {
                    mValueEditor.UpdateFormFromValue();
                }
            }
        }
        #endregion
        #region UI Event Handlers
        public void RemoveItem(int index = -1)
        {
            IList collection = mValueEditor.Value as IList;
            // The default of -1 means the last item, and an index past the end is ignored.
            if (index < 0)
            {
                index = collection.Count - 1;
            }
            if (index < 0 || index >= collection.Count)
            {
                return;
            }
            collection.RemoveAt(index);
            RemoveChild(index);

            // The form is always refreshed here, because one item has just been removed.
            mValueEditor.UpdateFormFromValue();
        }
        #endregion

        #region Dispose and Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ListValueEditorContainer
            // 
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        #endregion
    }
}
