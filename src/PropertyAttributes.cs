using System;
using System.Reflection;
using System.ComponentModel;

namespace DRARORO
{
    /// <summary>
    /// Class which contains attributes for exposing a variable in Artist's property editor
    /// </summary>
    public class PropertyAttributes
    {
        private string mDisplayName = null;
        private string mDescription = null;
        private string mFileFilter = null;
        private bool mHasRange = false;
        private float mMinValue = 0.0f;
        private float mMaxValue = 0.0f;
        private int mNumDigits = 0;
        private bool mIsBrowsable = true;
        private string mDropDownListClassName = null;
        private string mDropDownListFunctionName = null;
        private bool mEditAsFlags = false;
        private bool mSelectableType = false;
        private bool mDropDownEditableField = false;

        /// <summary>
        /// The custom name to use for the property in the properties view.
        /// </summary>
        public string DisplayName { get { return mDisplayName; } }

        /// <summary>
        /// The description to use for the property in the properties view.
        /// </summary>
        public string Description { get { return mDescription; } }

        /// <summary>
        /// The file filter to use when selecting a file for a file path property
        /// </summary>
        public string FileFilter { get { return mFileFilter; } }

        /** Range on property **/
        public bool HasRange { get { return mHasRange; } }
        public float MinValue { get { return mMinValue; } }
        public float MaxValue { get { return mMaxValue; } }
        public int NumDigits { get { return mNumDigits; } }

        /// <summary>
        /// true if the property should appear in the properties pane
        /// </summary>
        public bool IsBrowsable { get { return mIsBrowsable; } }

        /// <summary>
        /// The name of the class containing the static function for loading the property
        /// </summary>
        public string DropDownListClassName { get { return mDropDownListClassName; } }

        /// <summary>
        /// The name of the static function used for loading the property
        /// </summary>
        public string DropDownListFunctionName { get { return mDropDownListFunctionName; } }

        /// <summary>
        /// Returns true if the DropDown list should have an editable text field if value not found.
        /// </summary>
        public bool DropDownEditableField { get { return mDropDownEditableField; } }

        /// <summary>
        /// Returns true if the Enum has the "Flags" attribute defined, indicating that it is really a bit mask.
        /// </summary>
        public bool EditAsFlags { get { return mEditAsFlags; } }

        /// <summary>
        /// Returns true if the type should be selectable with the MIF Selector
        /// </summary>
        public bool SelectableType { get { return mSelectableType; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="obj">the object of which to retrieve the attributes from</param>
        public PropertyAttributes(object obj)
        {
            object[] attributes = obj is PropertyInfo ? (obj as PropertyInfo).GetCustomAttributes(false) : obj.GetType().GetCustomAttributes(false);
            for(int i = 0; i < attributes.Length;  ++i)
            {
                object attribute = attributes[i];
                if (attribute is DisplayNameAttribute) mDisplayName = (attribute as DisplayNameAttribute).DisplayName;
                else if (attribute is DescriptionAttribute) mDescription = (attribute as DescriptionAttribute).Description;
                else if (attribute is FileFilterAttribute) mFileFilter = (attribute as FileFilterAttribute).GetFileFilter();
                else if (attribute is SliderRangeAttribute) 
                { 
                    SliderRangeAttribute range = attribute as SliderRangeAttribute;
                    mHasRange = true;
                    mMinValue = range.MinValue;
                    mMaxValue = range.MaxValue;
                    mNumDigits = range.NumDigits;
                }
                else if (attribute is BrowsableAttribute) mIsBrowsable = (attribute as BrowsableAttribute).Browsable;
                else if (attribute is DropDownListFunction)
                {
                    mDropDownListFunctionName = (attribute as DropDownListFunction).FunctionName;
                    mDropDownListClassName = (attribute as DropDownListFunction).ClassName;
                }
                else if (attribute is DropDownListFunctionWithFallback)
                {
                    mDropDownListFunctionName = (attribute as DropDownListFunctionWithFallback).FunctionName;
                    mDropDownListClassName = (attribute as DropDownListFunctionWithFallback).ClassName;
                    mDropDownEditableField = true;
                }
                else if(attribute is EditAsFlags) mEditAsFlags = (attribute as EditAsFlags).IsEditAsFlags;
                else if(attribute is SelectableType) mSelectableType = (attribute as SelectableType).IsSelectableType;
            }
            if(mDisplayName == null)
            {
                mDisplayName = obj is PropertyInfo ? (obj as PropertyInfo).Name : obj.ToString();
            }
        }
    }
}
