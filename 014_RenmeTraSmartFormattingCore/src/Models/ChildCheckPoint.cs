/*
 * Describes one second-level check point node with the same name, value and code strings as
 * CheckInfoModel, plus a Type string. All four are plain fields with no validation or change
 * notification.
 */
namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 公共检测点二级菜单
    /// </summary>
    public class ChildCheckPoint
    {
        private string nodeValue;
        private string nodeName;
        private string nodeCode;
        private string type;
        public string NodeValue
        {
            get { return nodeValue; }
            set { nodeValue = value; }
        }

        public string NodeName
        {
            get { return nodeName; }
            set { nodeName = value; }
        }

        public string NodeCode
        {
            get { return nodeCode; }
            set { nodeCode = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
