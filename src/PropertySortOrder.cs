using System;

namespace DRARORO
{
    /// <summary>
    /// This is the attribute that we add to all of our serialized properties in our HPSerializable classes to make them appear in the property grid.
    /// It is a const integer with a value of 0,1,2,3,... that we add to all of the show-able properties in each HPSerializable file so that we
    /// well specify which order to list out the properties in when showing them in the property grid. Note *HOW* we apply this to the class. There
    /// is a CustomPropertyDescriptor used when automatically building property grids that this attribute works in conjunction with. You must specify
    /// this attribute PER Property, and NOT on the actual Property type in the class. The reason is that you can't have two properties in a class with
    /// the same type name (such as multiple int's).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PropertySortOrderAttribute : Attribute
    {
        private int mOrder;

        public PropertySortOrderAttribute(int order) {
            mOrder = order;
        }


        public int Order {
            get { return mOrder; }        
        }

    }
}
