/*
 * Defines three small data holders. CodeItem pairs display text with a value, MergeRule pairs a
 * MainCode with a MergeCode, and MergeOptionItem carries text and value plus a SourceNodeCode.
 */
namespace RenmeTra.SmartFormatting.Core.Models
{
    public class CodeItem
    {
        private string itemText;
        private string itemValue;

        /// <summary>
        /// The lower-case property names codeText and codeValue read the fields itemText and
        /// itemValue. MergeOptionItem uses CodeText and CodeValue for the same pair.
        /// </summary>
        public string codeText
        {
            get { return itemText; }
            set { itemText = value; }
        }

        public string codeValue
        {
            get { return itemValue; }
            set { itemValue = value; }
        }
    }

    public class MergeRule
    {
        private string mainCode;
        private string mergeCode;

        public string MainCode
        {
            get { return mainCode; }
            set { mainCode = value; }
        }

        public string MergeCode
        {
            get { return mergeCode; }
            set { mergeCode = value; }
        }
    }

    public class MergeOptionItem
    {
        private string codeText;
        private string codeValue;
        private string sourceNodeCode;

        public string CodeText
        {
            get { return codeText; }
            set { codeText = value; }
        }

        public string CodeValue
        {
            get { return codeValue; }
            set { codeValue = value; }
        }

        public string SourceNodeCode
        {
            get { return sourceNodeCode; }
            set { sourceNodeCode = value; }
        }
    }
}
