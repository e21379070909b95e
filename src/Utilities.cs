/*
 * Returns all values of enum type T by reading its public static fields through reflection; for
 * any type that is not an enum, the list comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CarWasher
{
    public static class Utilities
    {
        public static List<T> GetEnumValues<T>()
        {
            Type type = typeof(T);
            List<T> values = new List<T>();

            if (type.IsEnum)
            {
                FieldInfo[] fi = type.GetFields(BindingFlags.Static | BindingFlags.Public);
                foreach (FieldInfo f in fi)
                    values.Add((T)f.GetValue(null));
            }

            return values;
        }
    }
}
