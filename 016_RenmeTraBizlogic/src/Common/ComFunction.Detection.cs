using RenmeTra.Bizlogic.Proxy;
using System.Windows.Forms;

namespace RenmeTra.Bizlogic.Common
{
    public static partial class ComFunction
    {
        /// <summary>
        /// 驱动检测：本地区有检测工具时提示后运行检测（IsReStartCLT 时并重启客户端CLT），否则只提示消息
        /// </summary>
        public static void DoDetection(string Message, bool IsReStartCLT)
        {
            ZtbDetectionProxy proxy = new ZtbDetectionProxy();
            if (proxy.IsSupportDetection(@global.BasicDB.Instance.AreaAliasName))
            {
                if (MessageBox.Show(Message + "\r\n是否现在运行检测工具？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    proxy.DoDetection();
                }
                if (IsReStartCLT)
                {
                    proxy.ReStartCLTExe();
                }
            }
            else
            {
                MessageBox.Show(Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
