/*
 * Fills HPSerializable objects with test data. Object walks an object's public read-write
 * properties and asks Value for a value of each property's type. Value recurses back into Object
 * for nested objects and for SerializableList items, and stops creating nested data once the depth
 * passes 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DRARORO;

namespace Editor.Tests
{
    /// <summary>Sets every writable member of a data object to a non-default value, nested objects and lists included.</summary>
    public static class Fill
    {
        public static T Object<T>(T obj, int depth = 0) where T : HPSerializable
        {
            // seed rises by one for each property that reaches Value, so two string properties get
            // s1 and s2.
            int seed = 1;
            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                    continue;
                object value = Value(property.PropertyType, seed++, depth);
                if (value == null)
                    continue;
                // Setters that throw are skipped; reflection wraps their exception in
                // TargetInvocationException.
                try { property.SetValue(obj, value, null); }
                catch (TargetInvocationException) { }
            }
            return obj;
        }

        public static object Value(Type type, int seed, int depth)
        {
            if (type == typeof(string)) return "s" + seed;
            if (type == typeof(bool)) return true;
            if (type == typeof(float)) return seed + 0.25f;
            if (type == typeof(double)) return seed + 0.5;
            if (type.IsEnum)
            {
                Array values = Enum.GetValues(type);
                return values.GetValue(values.Length - 1);
            }
            // seed % 100 + 1 stays between 1 and 100, so it fits byte and sbyte as well as wider
            // integer types and is never the default 0.
            if (type.IsPrimitive) return Convert.ChangeType(seed % 100 + 1, type);
            // Beyond depth 2, lists and nested objects are left unset, which ends recursion on
            // types that contain themselves; the simple values above are still filled at any
            // depth.
            if (depth > 2) return null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(SerializableList<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                List<Type> choices = typeof(HPSerializable).IsAssignableFrom(element) ? HPSerializable.GetSubclassTypes(element).FindAll(t => t.GetConstructor(Type.EmptyTypes) != null) : new List<Type> { element };
                // At most two items, cycling through the choices: one choice gives two items of
                // that type, and no choice gives an empty list.
                for (int i = 0; i < 2 && choices.Count > 0; i++)
                {
                    object item = Value(choices[i % choices.Count], seed + i, depth + 1);
                    if (item != null) list.Add(item);
                }
                return list;
            }
            if (typeof(HPSerializable).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null)
                return Object((HPSerializable)Activator.CreateInstance(type), depth + 1);
            return null;
        }
    }
}
