/*
 * Shows a T value as one line of text in a property grid and turns edited text back into a T.
 * Subclasses override ObjectToString and ObjectFromString, and ConvertFrom passes the property's
 * current value to ObjectFromString.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace DRARORO
{
    public class SimpleStringTypeConverter<T> : ExpandableObjectConverter
    {
        public virtual string ObjectToString(T obj)
        {
            return "";
        }

        /// <summary>
        /// By default the text is ignored and the old value is kept, so edits do nothing until this
        /// is overridden.
        /// </summary>
        public virtual T ObjectFromString(T oldobj, string s)
        {
            return oldobj;
        }

        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destType)
        {
            // Only exact type T matches, so a value of a derived type shows as an empty string.
            if (value != null && value.GetType() == typeof(T))
            {
                T obj = (T)value;
                return ObjectToString(obj);
            }

            return "";
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            if (value is string)
            {
                string s = (string)value;
                // A context with a property descriptor is required here, because the current value
                // is what the parsed text updates.
                object oldval = context.PropertyDescriptor.GetValue(context.Instance);
                if (oldval.GetType() == typeof(T))
                {
                    T oldobj = (T)oldval;
                    return ObjectFromString(oldobj, s);
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            // Returning true for string lets the grid send typed text to ConvertFrom.
            if (t == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, t);
            }
        }
    }
}
