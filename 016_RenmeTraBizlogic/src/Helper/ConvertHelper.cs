/*
 * Maps DataTable rows to objects of T and back, by matching public property names to column names
 * through reflection. ConvertToList fills new T instances from rows. ListToDataTable builds
 * columns that mirror T's public instance properties, using GetCoreType to turn Nullable<X>
 * properties into X columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace RenmeTra.Bizlogic.Helper
{
    public class ConvertHelper<T> where T : new()
    {
        /// <summary>
        /// Properties with no matching column or no setter keep their defaults, and DBNull cells
        /// are skipped, so they leave the default as well. A cell whose type differs from the
        /// property type makes SetValue throw.
        /// </summary>
        public static List<T> ConvertToList(DataTable dt)
        {
            List<T> list = new List<T>();
            string name = string.Empty;
            foreach (DataRow dr in dt.Rows)
            {
                T t = new T();
                foreach (PropertyInfo p in t.GetType().GetProperties())
                {
                    name = p.Name; //通过反射得到字段名称
                    if (dt.Columns.Contains(name) && p.CanWrite)
                    {    //判断类属性名称是否与数据表表头名称对应
                        object value = dr[name];
                        if (value != DBNull.Value)
                            p.SetValue(t, value, null);
                    }
                }
                list.Add(t);
            }
            return list;
        }

        /// <summary>
        /// Columns are added in property order, so each item's values can be added as a positional
        /// array; an empty list yields columns and no rows.
        /// </summary>
        public static DataTable ListToDataTable(List<T> items)
        {
            var tb = new DataTable(typeof(T).Name);
            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (var prop in props)
            {
                var t = GetCoreType(prop.PropertyType);
                tb.Columns.Add(prop.Name, t);
            }
            foreach (T item in items)
            {
                var values = new object[props.Length];

                for (var i = 0; i < props.Length; i++)
                {
                    values[i] = props[i].GetValue(item, null);
                }
                tb.Rows.Add(values);
            }
            return tb;
        }

        public static bool IsNullable(Type t)
        {
            return !t.IsValueType || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>));
        }

        /// <summary>
        /// DataTable columns cannot be Nullable, so int? gives int, while string and int come back
        /// unchanged and null stays null.
        /// </summary>
        public static Type GetCoreType(Type t)
        {
            if (t != null && IsNullable(t))
            {
                if (!t.IsValueType)
                {
                    return t;
                }
                else
                {
                    return Nullable.GetUnderlyingType(t);
                }
            }
            else
            {
                return t;
            }
        }
    }
}
