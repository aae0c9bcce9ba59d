using System;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;

namespace RenmeTra.Bizlogic.Proxy
{
    /// <summary>
    /// 清标工具代理：调用地区数据目录（QDHandAreaPath）下的清标工具，参数与结果经 ZtbCommonProxy 的文件交换
    /// </summary>
    public class ZtbQingBiaoProxy
    {
        /// <summary>清标工具程序名</summary>
        public const string ToolExeName = "ZtbQingBiaoTool.exe";

        /// <summary>
        /// 清标：招标清单、投标清单（和标底清单）导入并检查，结果写入 dbFile
        /// </summary>
        public QingBiaoInfo DoQingBiao(string areaPath, string zbqd, string tbqd, string dbFile, string bdqd)
        {
            return Execute(areaPath, "DoQingBiao", new { ZBQD = zbqd, TBQD = tbqd, DBFile = dbFile, BDQD = bdqd });
        }

        /// <summary>
        /// 读取清标库的错误类型（Message 为 JSON：表名 → 错误编码列表）
        /// </summary>
        public QingBiaoInfo GetErrorTypes(string areaPath, string dbPath, string danWeiGuid, string biaoDuanGuid)
        {
            return Execute(areaPath, "GetErrorTypes", new { DBFile = dbPath, DanWeiGuid = danWeiGuid, BiaoDuanGuid = biaoDuanGuid });
        }

        /// <summary>
        /// Never throws. Failures are logged and returned in ErrorInfo. Exactly one of ErrorInfo
        /// and Message is filled, and the other stays empty.
        /// </summary>
        private QingBiaoInfo Execute(string areaPath, string taskName, object param)
        {
            var info = new QingBiaoInfo { ErrorInfo = "", Message = "" };
            try
            {
                // Trailing backslashes are trimmed before one is added, so D:\Area and D:\Area\
                // both become D:\Area\. A null areaPath ends up in ErrorInfo.
                var proxy = new ZtbCommonProxy { ZtbToolPath = areaPath.TrimEnd('\\') + "\\", ZtbToolExeName = ToolExeName };
                var interinfo = new InteraInfo { TaskName = taskName, ParamData = JSONHelper.JsonSerializer(param) };
                string ret = proxy.ExecuteZtbTool(interinfo);
                // ExecuteZtbTool returns the tool's content on success and a text starting with its failure message otherwise.
                if (ret.StartsWith("调用服务出现异常"))
                    info.ErrorInfo = ret;
                else
                    info.Message = ret;
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("调用清标工具失败", ex);
                info.ErrorInfo = ex.Message;
            }
            return info;
        }
    }
}
