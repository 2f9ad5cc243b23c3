/*
 * Converts HPVector2, HPVector3 and HPColor values to short text and back for a property editor.
 * ConvertTo picks a format by the value's exact runtime type. ConvertFrom reads the property's
 * current object through the context and overwrites only the components the text supplies. It then
 * returns that same object. CanConvertFrom accepts strings, which sends edited text into
 * ConvertFrom.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DRARORO {
    public class BasicTypeConverter : ExpandableObjectConverter{

        /// <summary>
        /// Types must match exactly, so any other type, including a subclass, yields an empty
        /// string. For example, a vector with X=1.5 and Y=2 gives "1.5, 2".
        /// </summary>
        override public object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType) {
            if (value.GetType() == typeof(HPVector2)) {
                HPVector2 vector = value as HPVector2;
                return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", vector.X, vector.Y);
            }
            if (value.GetType() == typeof(HPVector3)) {
                HPVector3 vector = value as HPVector3;
                return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", vector.X, vector.Y, vector.Z);
            }
            if (value.GetType() == typeof(HPColor)) {
                HPColor color = value as HPColor;
                return string.Format(CultureInfo.InvariantCulture, "R={0}, G={1}, B={2}, A={3}", color.R, color.G, color.B, color.A);
            }
            return "";
        }

        override public object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string) {
                string txt = (string)value;
                // The current value is fetched so that components missing from the text keep their
                // old values. This needs a non-null context with a PropertyDescriptor.
                object obj = context.PropertyDescriptor.GetValue(context.Instance);
                if (obj.GetType() == typeof(HPVector2)) {
                    HPVector2 vector = (HPVector2)obj;
                    // Splitting on both commas and spaces, with empty entries dropped, makes "3,
                    // 4" and "3 4" both give ["3", "4"].
                    string[] components = txt.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Components are assigned in order, so a parse failure keeps the ones already
                    // set. For example, "5, x" sets X to 5 and leaves Y unchanged.
                    try {
                        if (components.Length > 0) {
                            vector.X = Convert.ToSingle(components[0], CultureInfo.InvariantCulture);
                        }
                        if (components.Length > 1) {
                            vector.Y = Convert.ToSingle(components[1], CultureInfo.InvariantCulture);
                        }                        
                    }
                    catch { 
                    }
                    return vector;
                }
                if (obj.GetType() == typeof(HPVector3)) {
                    HPVector3 vector = (HPVector3)obj;
                    string[] components = txt.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    try {
                        if (components.Length > 0) {
                            vector.X = Convert.ToSingle(components[0], CultureInfo.InvariantCulture);
                        }
                        if (components.Length > 1) {
                            vector.Y = Convert.ToSingle(components[1], CultureInfo.InvariantCulture);
                        }
                        if (components.Length > 2) {
                            vector.Z = Convert.ToSingle(components[2], CultureInfo.InvariantCulture);
                        }
                    }
                    catch {
                    }
                    return vector;
                }
                if (obj.GetType() == typeof(HPColor)) {
                    HPColor color = (HPColor)obj;
                    // Splitting also on the letters and '=' strips the labels that ConvertTo
                    // writes, so "R=1, G=0.5, B=0, A=1" yields four numbers.
                    string[] components = txt.Split(new char[] { ',', 'R', 'G', 'B', 'A', '=', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    try {
                        if (components.Length > 0) {
                            color.R = Convert.ToSingle(components[0], CultureInfo.InvariantCulture);
                        }
                        if (components.Length > 1) {
                            color.G = Convert.ToSingle(components[1], CultureInfo.InvariantCulture);
                        }
                        if (components.Length > 2) {
                            color.B = Convert.ToSingle(components[2], CultureInfo.InvariantCulture);
                        }
                        if (components.Length > 3) {
                            color.A = Convert.ToSingle(components[3], CultureInfo.InvariantCulture);
                        }
                    }
                    catch {
                    }
                    return color;
                }
            }
            // Non-string input goes to the base converter, as does a current value of another
            // type.
            return base.ConvertFrom(context, culture, value);
        }
        
        override public bool CanConvertFrom(ITypeDescriptorContext context, System.Type t) {
            if (t == typeof(string)) {
                return true;
            }
            return base.CanConvertFrom(context, t);
        }        
    }
}
