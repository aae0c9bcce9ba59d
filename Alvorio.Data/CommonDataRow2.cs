using System;
using System.Globalization;
using System.Reflection;

namespace Alvorio.Data
{
    /// <summary>A CommonDataRow whose loaded fields are also given as a T (public properties matched by column name).</summary>
    public class CommonDataRow2<T> : CommonDataRow where T : class, new()
    {
        private bool m_Found;

        public CommonDataRow2(string tableName, DataField keyField, string file, string password, ProviderType providerType)
            : base(tableName, keyField.FieldName, false, file, password, providerType)
        {
            R_KeyField = keyField;
        }

        public override void Init()
        {
            base.Init();
            m_Found = m_Values.Count > 0;
        }

        /// <summary>The loaded row as a T; null when Init found no row.</summary>
        public T POCO_Entity
        {
            get
            {
                if (!m_Found) return null;
                var entity = new T();
                foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value;
                    if (!p.CanWrite || p.GetIndexParameters().Length > 0 || !m_Values.TryGetValue(p.Name, out value) || value == null) continue;
                    object converted;
                    if (TryConvert(value, p.PropertyType, out converted)) p.SetValue(entity, converted, null);
                }
                return entity;
            }
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target.IsInstanceOfType(value)) result = value;
                else if (target == typeof(string)) result = Convert.ToString(value, CultureInfo.InvariantCulture);
                else if (target.IsEnum) result = value is string s ? Enum.Parse(target, s, true) : Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                else if (target == typeof(bool) && value is string b && (b == "0" || b == "1")) result = b == "1";
                else result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                return false;
            }
        }
    }
}
