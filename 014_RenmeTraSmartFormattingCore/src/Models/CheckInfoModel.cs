/*
 * Carries one node's name, value and code as three independent strings, with no validation or
 * notification; each stays null until assigned.
 */
namespace RenmeTra.SmartFormatting.Core.Models
{
    public class CheckInfoModel
    {
        private string nodeName;
        private string nodeValue;
        private string nodeCode;

        public string NodeName
        {
            get { return nodeName; }
            set { nodeName = value; }
        }

        public string NodeValue
        {
            get { return nodeValue; }
            set { nodeValue = value; }
        }

        public string NodeCode
        {
            get { return nodeCode; }
            set { nodeCode = value; }
        }
    }
}
