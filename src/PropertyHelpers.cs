/*
 * Builds PropertyDescriptorCollection objects that set the order in which properties are listed.
 * GetSortedProperties orders an object's own properties by their PropertySortOrder value and
 * treats unmarked properties as order 0. GetSortedPropertiesFromList instead presents each element
 * of a list as a separate property, through ListedPropertyDescriptor. Each descriptor is named
 * "#index", reads and writes that slot of the live list, reports the element's runtime type and
 * attributes, and can notify a callback after each write.
 */
using System;
using System.Collections.Generic;

namespace DRARORO
{
    using System.ComponentModel;
    
    public class PropertyHelpers
    {
        /// <summary>
        /// Pairs each property name with its order, sorts the pairs and passes the resulting name
        /// sequence to properties.Sort. For example, A with order 2, unmarked B and C with order -1
        /// come out as C, B, A.
        /// </summary>
        public static PropertyDescriptorCollection GetSortedProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);

            List<PropertyOrderPairInfo> orderPairs = new List<PropertyOrderPairInfo>();

            foreach (PropertyDescriptor property in properties)
            {
                Attribute attr = property.Attributes[typeof(PropertySortOrderAttribute)];
                if (attr != null)
                {
                    PropertySortOrderAttribute ps = (PropertySortOrderAttribute)attr;
                    orderPairs.Add(new PropertyOrderPairInfo(property.Name, ps.Order));
                }
                else
                {
                    orderPairs.Add(new PropertyOrderPairInfo(property.Name, 0));
                }
            }

            // List.Sort is not stable, so properties with equal orders, including all unmarked
            // ones at 0, may come out in any relative order.
            orderPairs.Sort();

            List<string> propertyNames = new List<string>();

            foreach (PropertyOrderPairInfo orderPair in orderPairs)
            {
                propertyNames.Add(orderPair.Name);
            }

            // Every property name is in the array, so the array alone fixes the final order.
            return properties.Sort(propertyNames.ToArray());
        }

        /// <summary>
        /// Pairs one property's name with its sort order. Comparison looks at the order only.
        /// </summary>
        private class PropertyOrderPairInfo : IComparable<PropertyOrderPairInfo>
        {
            public string Name;
            public int Order;

            public PropertyOrderPairInfo(string name, int order)
            {
                Name = name;
                Order = order;
            }

            public int CompareTo(PropertyOrderPairInfo other)
            {
                // The result is negative when this order is lower, so lower orders sort first.
                return Order - other.Order;
            }
        }

        /// <summary>
        /// Presents one slot of a list as a property. It keeps the list reference and an index, so
        /// every read and write goes to whatever the list holds at that index at the time.
        /// </summary>
        public class ListedPropertyDescriptor : PropertyDescriptor
        {
            private IList<object> mList;
            private List<string> mDisplayNames;
            private System.Drawing.Design.UITypeEditor mValueEditor;
            private int mListIndex = -1;
            private ValueIndexCallback OnSetCallback;
            private bool mReadOnly;

            /// <summary>
            /// The base name "#" plus the index matches the Name override, for example "#0" for the
            /// first slot.
            /// </summary>
            public ListedPropertyDescriptor(IList<object> list, List<string> displayNames, int listIndex, System.Drawing.Design.UITypeEditor valueEditor, ValueIndexCallback onSetCallback, bool readOnly)
                : base("#" + listIndex.ToString(), null)
            {
                mReadOnly = readOnly;
                mList = list;
                mListIndex = listIndex;
                mDisplayNames = displayNames;
                mValueEditor = valueEditor;
                OnSetCallback = onSetCallback;
            }

            /// <summary>
            /// Attributes come from the element's runtime type, so editors or converters declared
            /// on that type apply. A null element yields an empty collection.
            /// </summary>
            public override AttributeCollection Attributes
            {
                get
                {
                    if (mList[mListIndex] == null)
                        return new AttributeCollection(null);

                    return TypeDescriptor.GetAttributes(mList[mListIndex].GetType());
                }
            }

            public override bool CanResetValue(object component)
            {
                return true;
            }

            public override Type ComponentType
            {
                get
                {
                    // Reports the list's type, not the element's type.
                    return mList.GetType();
                }
            }

            /// <summary>
            /// A supplied valueEditor answers only UITypeEditor requests. Other editor kinds, and
            /// the case where no editor was given, fall back to the base lookup.
            /// </summary>
            public override object GetEditor(Type editorBaseType)
            {
                if(editorBaseType == typeof(System.Drawing.Design.UITypeEditor) && mValueEditor != null)
                    return this.mValueEditor;

                return base.GetEditor(editorBaseType);
            }
            
            /// <summary>
            /// Without display names the index itself is shown, such as "3". Otherwise displayNames
            /// is indexed by the list index, so it needs at least as many entries as the list.
            /// </summary>
            public override string DisplayName
            {
                get
                {
                    if (mDisplayNames == null)
                        return mListIndex.ToString();

                    return mDisplayNames[mListIndex];
                }
            }

            /// <summary>
            /// Gives two lines, for example "Type: System.Int32" and then "Value: 5". A null
            /// element reports System.Object and appends nothing after "Value: ".
            /// </summary>
            public override string Description
            {
                get
                {
                    object value = mList[mListIndex];

                    System.Text.StringBuilder sb = new System.Text.StringBuilder();

                    sb.Append("Type: ");
                    sb.Append(value == null ? typeof(object) : value.GetType());
                    sb.Append("\n");

                    sb.Append("Value: ");
                    sb.Append(value);

                    return sb.ToString();
                }
            }

            /// <summary>
            /// The component argument is ignored, and the value comes from the captured list.
            /// </summary>
            public override object GetValue(object component)
            {
                return mList[mListIndex];
            }

            public override bool IsReadOnly
            {
                get
                {
                    return mReadOnly;
                }
            }

            public override string Name
            {
                get
                {
                    return "#" + mListIndex.ToString();
                }
            }

            /// <summary>
            /// The type follows the current element, so it can change after SetValue stores a value
            /// of a different type.
            /// </summary>
            public override Type PropertyType
            {
                get
                {
                    object value = mList[mListIndex];
                    return value == null ? typeof(object) : value.GetType();
                }
            }

            public override void ResetValue(object component)
            {
                //Do nothing   
            }

            public override bool ShouldSerializeValue(object component)
            {
                return true;
            }

            /// <summary>
            /// Stores into the shared list first, then passes the new value and index to the
            /// callback, which therefore sees the updated list.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                mList[mListIndex] = value;

                if (OnSetCallback != null)
                {
                    OnSetCallback(value, mListIndex);
                }
            }
        }

        /// <summary>
        /// Creates one descriptor per element, for indexes 0 to Count-1, all sharing the same list,
        /// names, editor, callback and read-only flag. An empty list gives an empty collection.
        /// </summary>
        public static PropertyDescriptorCollection GetSortedPropertiesFromList(IList<object> list, List<string> names, System.Drawing.Design.UITypeEditor valueEditor, ValueIndexCallback onSetCallback, bool readOnly)
        {
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
            List<string> propertyNames = new List<string>();

            for (int i = 0; i < list.Count; i++)
            {
                ListedPropertyDescriptor descr = new ListedPropertyDescriptor(list, names, i, valueEditor, onSetCallback, readOnly);
                properties.Add(descr);
                propertyNames.Add(descr.Name);
            }

            // Sorting by the names in creation order keeps index order "#0", "#1", ... "#10",
            // rather than a text order that would put "#10" before "#2".
            return properties.Sort(propertyNames.ToArray());
        }
    }
}
