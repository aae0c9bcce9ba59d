using System;

namespace Alvorio.Data
{
    /// <summary>A column name with its type and value; used as the key of a CommonDataRow.</summary>
    public class DataField
    {
        public DataField(string fieldName, Type fieldType, object fieldValue)
        {
            FieldName = fieldName;
            FieldType = fieldType;
            FieldValue = fieldValue;
        }

        public string FieldName { get; set; }

        public Type FieldType { get; set; }

        public object FieldValue { get; set; }
    }
}
