/*
 * Converts office, image and HTML files to PDF, and compresses Word files and pictures, by running
 * the EpZtbFileTool helper through ZtbCommonProxy. ConvertFile2PDF checks inputs, shows message
 * boxes itself and picks the helper task from the file extension; it reports success as an empty
 * string. The two shorter overloads forward to it with fixed orientation, page size and dialog
 * settings. The compress methods differ only in task name and parameters, and return an empty
 * string on success or the error prefix plus exception text on failure. InstallPrinter returns the
 * helper reply unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Windows;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.Exceptions;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Util;
using RenmeTra.Bizlogic.Profile;
using AlvorioWinLib.Common;

namespace RenmeTra.Bizlogic.Proxy
{
    /// <summary>
    /// 对外开放接口
    /// </summary>
    public class ZtbFileExternalProxy
    {
        private ZtbCommonProxy ztbCommonProxy = new ZtbCommonProxy();
        public ZtbFileExternalProxy()
        {

            ztbCommonProxy.ZtbToolPath = Environments.StartupPath + "\\EpZtbFileTool\\";
            // Falls back to EpZtbFileTool in the parent of the startup folder when it is not
            // beside the executable. The fallback folder is not checked for existence.
            if (!System.IO.Directory.Exists(ztbCommonProxy.ZtbToolPath))
            {
                ztbCommonProxy.ZtbToolPath = Environments.StartupPath + "\\..\\EpZtbFileTool\\";  //支持开发时使用放在RenmeTra.Bizlogic\bin\Debug下，引确保始在RenmeTra.Bizlogic\bin\Debug路径下执行
            }
            ztbCommonProxy.ZtbToolExeName = "EpZtbFileTool.exe";
        }

        /// <summary>
        /// 判断是否支持该类型文件转换
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public bool IsSupportFile(string tag)
        {
            // Comparison is exact, so callers must first lower-case the extension with its leading
            // dot, as ConvertFile2PDF does. ".pdf", ".txt" and an empty string all return false.
            if (tag == ".doc" || tag == ".docx"
                    || tag == ".xls" || tag == ".xlsx"
                    || tag == ".html" || tag == ".htm"
                    || tag == ".jpg" || tag == ".png"
                    || tag == ".jpeg" || tag == ".bmp"
                    || tag == ".gif" || tag == ".wps"
                    || tag == ".et")
            {
                return true;
            }

            return false;
        }

        public string InstallPrinter()
        {
            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = "InstallPrinter";
            // No ParamData is set, and the reply, including any error prefix, goes straight back
            // to the caller.
            return ztbCommonProxy.ExecuteZtbTool(interaInfo, 3000);
        }

        /// <summary>
        /// 文件转PDF
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="pdfPath"></param>
        /// <param name="ShowDialog"></param>
        /// <param name="IsShowProcess"></param>
        /// <returns></returns>
        public string ConvertFile2PDF(string filePath, string pdfPath, bool ShowDialog = true, bool IsShowProcess = true)
        {
            // Forwards with portrait orientation and no A3. The remaining options keep their
            // defaults, such as a 6000-tick timeout and the link notice turned on.
            return ConvertFile2PDF(filePath, pdfPath, false, false, ShowDialog, IsShowProcess);
        }

        /// <summary>
        /// 文件转PDF
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="pdfPath"></param>
        /// <returns></returns>
        public string ConvertFile2PDFWithoutLinkNotice(string filePath, string pdfPath)
        {
            // Turns off every dialog, the progress flag and the hyperlink notice, so a
            // WordHasLinks reply returns silently as success.
            return ConvertFile2PDF(filePath, pdfPath, false, false, false, false, "W001", 6000, false, false);
        }

        /// <summary>
        /// 文件转PDF 
        /// </summary>
        /// <param name="filePath">源Word文件</param>
        /// <param name="pdfPath">目标文件</param>
        /// <param name="Landscape">是否横向</param>
        /// <param name="isPageSizeA3">是否变为A3</param>
        /// <param name="ShowDialog">是否要弹出提示</param>
        /// <param name="IsShowProcess">是否采用进度条-只有在不使用Asponse时生效</param>
        /// <param name="msgCode">提示信息编码</param>
        /// <param name="timeout">进程挂起时长</param>
        /// <param name="IsConvertCheck">是否启用Word对比转换</param>
        /// <param name="IsNoticeLink">是否提示Word转PDF带超链接</param>
        /// <returns>返回空字符串为成功</returns>
        public string ConvertFile2PDF(string filePath, string pdfPath, bool Landscape, bool isPageSizeA3, bool ShowDialog = true,
            bool IsShowProcess = true, string msgCode = "W001", int timeout = 6000, bool IsConvertCheck = false, bool IsNoticeLink = true)
        {
            // filePath may hold several paths separated by ';'. The full string is sent as
            // tmpFilePath, and each part is checked for existence below.
            Dictionary<string, string> datamap = new Dictionary<string, string>();
            datamap.Add("tmpFilePath", filePath);
            datamap.Add("tmpPDFFilePath", pdfPath);
            datamap.Add("IsShowProcess", IsShowProcess.ToString());

            foreach (string tmpFilePath in filePath.Split(';'))
            {
                if (!FileOpi.Exists(tmpFilePath))
                {
                    string errorInfo = "转换失败:" + tmpFilePath + "不存在！";
                    Golobal.Log.Error("转换出现异常", new Exception(errorInfo));
                    MsgBox.ShowWarning(errorInfo);
                    // The first missing part stops the call with a warning box, and the same
                    // message is returned.
                    return errorInfo;
                }
            }

            // Only the first path's extension picks the task, so "a.docx;b.jpg" is sent as
            // DocConvertPdf.
            string tag = new FileInfo(filePath.Split(';')[0]).Extension.ToLower();

            if (!IsSupportFile(tag))
            {
                string errorInfo = "导入文件格式不支持！";
                Golobal.Log.Error("转换出现异常", new Exception(errorInfo));
                MsgBox.ShowWarning(errorInfo);
                return errorInfo;
            }

            string taskType = "";
            // The four branches cover all thirteen extensions IsSupportFile accepts, so taskType
            // is always set. Only Excel tasks receive isPageSizeA3, and only image and HTML tasks
            // receive Landscape.
            if (tag == ".doc" || tag == ".docx" || tag == ".wps")
            {
                taskType = "DocConvertPdf";
            }
            else if (tag == ".xls" || tag == ".xlsx" || tag == ".et")
            {
                datamap.Add("isPageSizeA3", isPageSizeA3.ToString());
                taskType = "ExcelConvertPdf";
            }
            else if (tag == ".jpg" || tag == ".png" || tag == ".jpeg" || tag == ".bmp" || tag == ".gif")
            {
                datamap.Add("Landscape", Landscape.ToString());
                taskType = "ConvertImage2PDF";
            }
            else if (tag == ".html" || tag == ".htm")
            {
                datamap.Add("Landscape", Landscape.ToString());
                taskType = "ConvertHtml2PDF";
            }

            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = taskType;
            interaInfo.ParamData = JSONHelper.JsonSerializer(datamap);

            // timeout is in the runner's 100 ms ticks, so the default 6000 allows about ten
            // minutes.
            string result = ztbCommonProxy.ExecuteZtbTool(interaInfo, timeout);

            // A WordHasLinks reply counts as success and returns before the PDF's existence is
            // checked. The notice box appears only when IsNoticeLink is true.
            if (result.Equals("WordHasLinks") & IsNoticeLink)
            {
                MsgBox.ShowInformation("友情提醒：系统已自动去除文档中的相关超链接，请您仔细核对PDF文件。");
                return "";
            }
            else if (result.Equals("WordHasLinks") && !IsNoticeLink)
            {
                return "";
            }

            // A missing PDF replaces whatever the helper replied with a failure message naming
            // pdfPath. If the PDF exists, any non-empty reply is still returned as the error.
            if (!FileOpi.Exists(pdfPath))
            {
                result = "转换失败:" + pdfPath + "未转换成功！";
            }

            // Failures of Word and Excel tasks are only returned and never shown here, even when
            // ShowDialog is true. Image and HTML failures get an error box.
            if (!string.IsNullOrEmpty(result) & ShowDialog && !taskType.Equals("DocConvertPdf") && !taskType.Equals("ExcelConvertPdf"))
            {
                MsgBox.ShowError(result);
            }

            if((datamap.ContainsKey("UseAsposeWords")&&string.IsNullOrEmpty(result) & ShowDialog))
            {
                string settingPath = Environments.StartupPath + "\\Setting.ini";
                if(!File.Exists(settingPath))
                {
                    File.WriteAllText(settingPath, "");
                }

                Ini ini = new Ini(settingPath);
                ini.RemoveEntry("UserSetting", "AlreadyUsedAspose");
                ini.SetValue("UserSetting", "AlreadyUsedAspose", "1");
                MsgBox.ShowOK("转换成功，请您仔细核对PDF内容!");
                return "";
            }

            return result;
        }
        /// <summary>
        /// 文件压缩
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="outFilePath"></param>
        /// <returns></returns>
        public string DoCompressWord(string filePath, string outFilePath)
        {

            // Sends only the two paths, with no compression options. The helper's reply text is
            // discarded, and success is an empty string.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("FilePath", filePath);
            data.Add("outFilePath", outFilePath);

            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = "DoCompressWord";
            interaInfo.ParamData = JSONHelper.JsonSerializer(data);

            try
            {

                string result = ztbCommonProxy.ExecuteZtbTool(interaInfo, 3000);
                if (result.StartsWith("调用服务出现异常，请联系系统管理员！"))
                {
                    throw new Exception(result);
                }
            }
            catch (Exception e)
            {
                // An error reply is thrown and caught here. The returned text holds the prefix,
                // then the exception's full text, which repeats the prefix and the reply.
                Golobal.Log.Error("调用服务出现异常，请联系系统管理员！", e);
                return "调用服务出现异常，请联系系统管理员！" + e.ToString();
            }
            return "";
        }

        /// <summary>
        /// Word压缩处理
        /// </summary>
        /// <param name="filePath">待压缩文件路径</param>
        /// <param name="outFilePath">输出的路径</param>
        /// <param name="CompressMode">压缩模式 1-强制压缩及清除超链接 2-高级压缩 3-不进行压缩 4-按体积进行压缩</param>
        /// <param name="MaxSize">最大文件大小 CompressMode=4时必填</param>
        /// <param name="AI">图片压缩的质量设置参数 </param>
        /// <param name="DelCut">是否删除超链接 </param>
        /// <param name="SetDPI">指定图片清晰度 </param>
        /// <param name="NeedProcessBar">是否需要显示进度条 </param>
        /// <returns></returns>
        public string DoCompressWord(string filePath, string outFilePath, string CompressMode, string MaxSize, string AI, bool DelCut = false, string SetDPI = "0", bool NeedProcessBar = true)
        {

            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("FilePath", filePath);
            data.Add("outFilePath", outFilePath);
            data.Add("CompressMode", CompressMode);
            data.Add("MaxSize", MaxSize);
            data.Add("setAI", AI);//图片压缩的质量设置参数 
            // Booleans are sent as "1" or "0", unlike ConvertFile2PDF, which sends "True" or
            // "False" from ToString.
            data.Add("DelCut", DelCut ? "1" : "0");//是否删除超链接
            data.Add("setDPI", SetDPI);//指定图片清晰度
            data.Add("NeedProcessBar", NeedProcessBar ? "1" : "0");//是否需要显示进度条

            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = "DoCompressWord";
            interaInfo.ParamData = JSONHelper.JsonSerializer(data);

            try
            {

                // Uses a fixed wait of 3000 ticks, about 300 seconds, whatever the file size or
                // CompressMode.
                string result = ztbCommonProxy.ExecuteZtbTool(interaInfo, 3000);
                if (result.StartsWith("调用服务出现异常，请联系系统管理员！"))
                {
                    throw new Exception(result);
                }
            }
            catch (Exception e)
            {
                Golobal.Log.Error("调用服务出现异常，请联系系统管理员！", e);
                return "调用服务出现异常，请联系系统管理员！" + e.ToString();
            }
            return "";
        }
        /// <summary>
        /// 图片压缩处理
        /// </summary>
        /// <param name="filePath">需压缩的图片文件</param>
        /// <param name="outFilePath">压缩后输出目录</param>
        /// <param name="CompressMode">压缩模式  4-按体积进行压缩 5-按照分辨率压缩PerPixels设定</param>
        /// <param name="MaxSize">指定最大文件体积MB CompressMode=4时必填</param>
        /// <param name="AI">图片压缩的质量设置参数 </param>
        /// <param name="DelCut">是否删除超链接 </param>
        /// <param name="SetDPI">指定图片清晰度</param>
        /// <param name="NeedProcessBar">是否需要显示进度条</param>
        /// <param name="PerPixels">指定体积 </param>
        /// <returns></returns>
        public string DoCompressPic(string filePath, string outFilePath, string CompressMode, string MaxSize, string AI, bool DelCut = false, string SetDPI = "0", bool NeedProcessBar = true,string PerPixels= "0")
        {
            // Follows the same protocol as the Word overload, with task DoCompressPic and an extra
            // PerPixels entry. MaxSize and the other strings are passed through unchecked.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("FilePath", filePath);
            data.Add("outFilePath", outFilePath);
            data.Add("CompressMode", CompressMode);
            data.Add("MaxSize", MaxSize);
            data.Add("setAI", AI);//图片压缩的质量设置参数 
            data.Add("DelCut", DelCut ? "1" : "0");//是否删除超链接
            data.Add("setDPI", SetDPI);//指定图片清晰度
            data.Add("NeedProcessBar", NeedProcessBar ? "1" : "0");//是否需要显示进度条
            data.Add("PerPixels", PerPixels);//按照分辨率压缩
            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = "DoCompressPic";
            interaInfo.ParamData = JSONHelper.JsonSerializer(data);

            try
            {

                string result = ztbCommonProxy.ExecuteZtbTool(interaInfo, 3000);
                if (result.StartsWith("调用服务出现异常，请联系系统管理员！"))
                {
                    throw new Exception(result);
                }
            }
            catch (Exception e)
            {
                Golobal.Log.Error("调用服务出现异常，请联系系统管理员！", e);
                return "调用服务出现异常，请联系系统管理员！" + e.ToString();
            }
            return "";
        }
    }
}
