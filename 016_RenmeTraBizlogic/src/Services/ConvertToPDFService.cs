/*
 * Produces a PDF at pdfPath from an imported file. A PDF source is validated and copied. Anything
 * else is copied to a uniquely named temp file and converted by ZtbFileExternalProxy with its
 * default dialogs. An empty string means success; any other return value is a message for the
 * user.
 */
using System;
using RenmeTra.Bizlogic.Core.Contracts;
using System.IO;
using RenmeTra.Bizlogic.Util;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Proxy;
using RenmeTra.Bizlogic.@global;

namespace RenmeTra.Bizlogic.Services
{
    public class ConvertToPDFService : IConvertToPDFService
    {
        public string ConvertToPDF(string filePath, string pdfPath)
        {
            string strResult = "";
            string tag = System.IO.Path.GetExtension(filePath);
            // The extension check ignores case, so ".PDF" is handled as a PDF.
            if (tag.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // The password and read-only checks run in that order. An exception from
                    // either is treated as a damaged PDF and returns a message naming only the
                    // file.
                    if (ComFunction.CheckPDFHasPassword(filePath))
                    {
                        return "该PDF中设置了密码，无法导入！请处理后重新导入！";
                    }
                    if (ComFunction.CheckFileAttributes(filePath))
                    {
                        return "该PDF设置了只读属性，可能会影响文件签章。\\r\\n解决方法：请先右击文件【属性】，取消【只读】勾选后导入！";
                    }
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error("导入的PDF文档存在问题", ex);
                    return "您导入的PDF文档可能已损坏，请确保PDF能正常打开后再导入！\r\n文件名：" + Path.GetFileName(filePath);
                }

                FileOpi fileopi = new FileOpi();
                fileopi.Copy(filePath, pdfPath, false);
            }
            else
            {
                // The temp name keeps the original extension, because ConvertFile2PDF picks its
                // task from it. The original path is never handed to the converter.
                string newTmpPath = Path.Combine(Environments.TemplateTmpPath, Guid.NewGuid().ToString() + tag);
                FileOpi fileopi = new FileOpi();
                fileopi.Copy(filePath, newTmpPath, true);

                ZtbFileExternalProxy ztbFileProxy = new ZtbFileExternalProxy();
                //先将文档转为pdf
                strResult = ztbFileProxy.ConvertFile2PDF(newTmpPath, pdfPath);
            }
            return strResult;

        }
    }
}
