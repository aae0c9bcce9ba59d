/*
 * Wraps external PDF merge and watermark calls and turns their outcome into a string. The merge
 * methods return "" on success and a user-facing message otherwise, while the watermark-content
 * methods return the pdf path on success. Three predicates classify a PdfOpenType code string. The
 * merge variants differ in which engine they call, and all except MergePDF and MergePDFWithPath
 * finish through MergeWithWater. Most failures pass through RtnErrorMessage, which logs them and
 * maps two locking messages to one fixed text.
 */
using System;
using System.IO;
using System.Windows;


using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Util;
using AlvorioWinLib.Common;
using AlvorioCaDotNet;
using EP_PDF_FACTORY;

using ICSharpCode.SharpZipLib.Zip;

namespace RenmeTra.Bizlogic.Common
{
    public class MergePdfFiles
    {
        /// <summary>
        /// True only for the four listed codes. Comparison is exact and ordinal, so null or " 3"
        /// gives false.
        /// </summary>
        public static bool IsXSPDF(string PdfOpenType)
        {
            if (PdfOpenType == "3"
                || PdfOpenType == "9"
                || PdfOpenType == "28"
                || (PdfOpenType == "38"))
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// True only for the five listed codes. Any other value, null included, is false.
        /// </summary>
        public static bool IsDJPDF(string PdfOpenType)
        {
            if (PdfOpenType == "4"
                || PdfOpenType == "31"
                || PdfOpenType == "42"
                || PdfOpenType == "44" 
                || PdfOpenType == "69")
                return true;
            else
                return false;
        }
        /// <summary>
        /// True only for the four listed codes. Any other value, null included, is false.
        /// </summary>
        public static bool IsH5PDF(string PdfOpenType)
        {
            if (PdfOpenType == "99"
                || PdfOpenType == "195"
                || PdfOpenType == "200"
                || PdfOpenType == "204")
                return true;
            else
                return false;
        }

        /// <summary>
        /// 合并PDF(证模），直接套用缓存层中的合并文档模块中的OFFICETOPDFHelper.MergePDF
        /// </summary>
        /// <param name="destFile"></param>
        /// <param name="FileXMLInfo"></param>
        /// <param name="IsNeedLink"></param>
        /// <param name="IsNeedShowPageNum"></param>
        /// <param name="onTitle"></param>
        /// <param name="stJPGFilePath"></param>
        /// <returns></returns>
        public static string MergePDF(string destFile, string FileXMLInfo, bool IsNeedLink, bool IsNeedShowPageNum = false
            , string onTitle = "", string stJPGFilePath = "")
        {
            // Created outside the try so the catch can still read its ErrorMessage and failing
            // file path. The exception's own message is not used, and every option is handed
            // straight to the library in one call.
            EP_PDF_FACTORY.PDFOperate pdfOpe = new EP_PDF_FACTORY.PDFOperate();

            Golobal.Log.Info("Call MergePDF");
            try
            {
                if (!pdfOpe.MergePDF(destFile, FileXMLInfo, IsNeedLink, IsNeedShowPageNum, onTitle, stJPGFilePath))
                {
                    return RtnErrorMessage(pdfOpe.ErrorMessage, pdfOpe.GetErrorFilePath());
                }
            }
            catch (System.Exception ex)
            {
                return RtnErrorMessage(pdfOpe.ErrorMessage, pdfOpe.GetErrorFilePath());
            }

            return "";
        }
        /// <summary>
        /// 合并PDF(证模），直接套用缓存层中的合并文档模块中的OFFICETOPDFHelper.MergePDF
        /// </summary>
        /// <param name="destFile"></param>
        /// <param name="FileXMLInfo"></param>
        /// <param name="IsNeedLink"></param>
        /// <param name="IsNeedShowPageNum"></param>
        /// <param name="onTitle"></param>
        /// <param name="stJPGFilePath"></param>
        /// <returns></returns>
        public static string MergePDFWithPath(string destFile, string FileXMLInfo, bool IsNeedLink, bool IsNeedShowPageNum = false
            , string onTitle = "", string stJPGFilePath = "")
        {
            // Same flow as MergePDF but calls MergePDFWithPath and writes no log line.
            EP_PDF_FACTORY.PDFOperate pdfOpe = new EP_PDF_FACTORY.PDFOperate();

            try
            {
                if (!pdfOpe.MergePDFWithPath(destFile, FileXMLInfo, IsNeedLink, IsNeedShowPageNum, onTitle, stJPGFilePath))
                {
                    return RtnErrorMessage(pdfOpe.ErrorMessage, pdfOpe.GetErrorFilePath());
                }
            }
            catch (System.Exception ex)
            {
                return RtnErrorMessage(pdfOpe.ErrorMessage, pdfOpe.GetErrorFilePath());
            }

            return "";
        }

        /// <summary>
        /// 合并PDF(证模），直接套用缓存层中的合并文档模块中的OFFICETOPDFHelper.MergePDF
        /// </summary>
        /// <param name="destFile"></param>
        /// <param name="FileXMLInfo"></param>
        /// <param name="IsNeedLink"></param>
        /// <param name="IsNeedShowPageNum"></param>
        /// <param name="onTitle"></param>
        /// <param name="stJPGFilePath"></param>
        /// <returns></returns>
        public static string MergePDFWidhQZandLog(string destFile, string FileXMLInfo, bool IsNeedLink, bool IsNeedShowPageNum = false
            , string onTitle = "", string stJPGFilePath = "")
        {
            // Merges with a different factory type, then adds page numbers as a separate pass and
            // finally applies the watermark. A false result returns its message directly,
            // unlogged, while an exception goes through RtnErrorMessage with ex.Message.
            EP_PDF_FACTORY.text.PDFfactory pdfOpe = new EP_PDF_FACTORY.text.PDFfactory();

            try
            {
                Golobal.Log.Info("Call MergePDFWidhQZandLog");
                if (!pdfOpe.MergePdfFilesOverloadXML(destFile, FileXMLInfo))
                {
                    return "合并文档有问题!有问题的文档名称：【" + pdfOpe.GetErrorFilePath() + "】";
                }
            }
            catch (System.Exception ex)
            {
                return RtnErrorMessage(ex.Message, pdfOpe.GetErrorFilePath());
            }

            if (IsNeedShowPageNum)
            {
                // Runs only after a successful merge and before the watermark step.
                pdfOpe.AddPageNum(destFile);
            }

            return MergeWithWater(destFile, IsNeedLink, IsNeedShowPageNum, onTitle, stJPGFilePath);
        }

        /// <summary>
        /// 合并动检模式下的PDF(证模），直接套用缓存层中的合并文档模块中的OFFICETOPDFHelper.MergePDF
        /// </summary>
        /// <param name="destFile"></param>
        /// <param name="FileXMLInfo"></param>
        /// <param name="IsNeedLink"></param>
        /// <param name="IsNeedShowPageNum"></param>
        /// <param name="onTitle"></param>
        /// <param name="stJPGFilePath"></param>
        /// <returns></returns>
        public static string MergePDFWidhQZ4DJ(string destFile, string FileXMLInfo, bool IsNeedLink, bool IsNeedShowPageNum = false
            , string onTitle = "", string stJPGFilePath = "")
        {
            // No separate page-number pass here; IsNeedShowPageNum only reaches the watermark
            // call.
            EP_PDF_FACTORY.text.PDFfactory pdfOpe = new EP_PDF_FACTORY.text.PDFfactory();

            try
            {
                Golobal.Log.Info("Call MergePDFWidhQZ4DJ");
                if (!pdfOpe.MergePdfFilesOverloadXML4DJ(destFile, FileXMLInfo))
                {
                    return "合并文档有问题!有问题的文档名称：【" + pdfOpe.GetErrorFilePath() + "】";
                }
            }
            catch (System.Exception ex)
            {
                return RtnErrorMessage(ex.Message, pdfOpe.GetErrorFilePath());
            }

            return MergeWithWater(destFile, IsNeedLink, IsNeedShowPageNum, onTitle, stJPGFilePath);
        }
        /// <summary>
        /// 合并pdf（证模），需要页码直接在合并的时候处理
        /// </summary>
        /// <param name="destFile"></param>
        /// <param name="FileXMLInfo"></param>
        /// <param name="IsNeedLink"></param>
        /// <param name="IsNeedShowPageNum"></param>
        /// <param name="onTitle"></param>
        /// <param name="stJPGFilePath"></param>
        /// <returns></returns>
        public static string MergePdfFilesOverloadXML(string destFile, string FileXMLInfo, bool IsNeedLink, bool IsNeedShowPageNum = false
           , string onTitle = "", string stJPGFilePath = "")
        {
            // Uses the signature library's factory, which takes IsNeedShowPageNum inside the merge
            // itself. Its errors carry no file name, so the message names "" inside the brackets.
            EpSignature.epsignature.PdfOper.text.PDFfactory pdfOpe = new EpSignature.epsignature.PdfOper.text.PDFfactory();

            try
            {
                Golobal.Log.Info("Call EpSignature MergePdfFilesOverloadXML");
                if (!pdfOpe.MergePdfFilesOverloadXML(destFile, FileXMLInfo, IsNeedShowPageNum))
                {
                    return RtnErrorMessage(pdfOpe.ErrorMessage, "");
                }
            }
            catch (System.Exception ex)
            {
                return RtnErrorMessage(pdfOpe.ErrorMessage, "");
            }

            return MergeWithWater(destFile, IsNeedLink, IsNeedShowPageNum, onTitle, stJPGFilePath);
        }

        /// <summary>
        /// File.Exists is false for a missing, null or empty stJPGFilePath, so no watermark is
        /// applied and "" (success) is returned. Failures are logged here directly rather than
        /// through RtnErrorMessage, so locking messages are not mapped.
        /// </summary>
        private static string MergeWithWater(string destFile, bool IsNeedLink, bool IsNeedShowPageNum, string onTitle, string stJPGFilePath)
        {
            if (!File.Exists(stJPGFilePath))
                return "";
            EP_PDF_FACTORY.PDFOperate pdfOpeJor = new EP_PDF_FACTORY.PDFOperate();

            try
            {
                if (!pdfOpeJor.MergeWithWater(destFile, IsNeedLink, IsNeedShowPageNum, onTitle, stJPGFilePath))
                {
                    Golobal.Log.Error("合并pdf失败:" + pdfOpeJor.ErrorMessage);
                    return "PDF文件合并水印异常!有问题的文档名称：【" + pdfOpeJor.GetErrorFilePath() + "】";
                }
            }
            catch (System.Exception ex)
            {
                Golobal.Log.Error("合并水印失败", ex);
                return "PDF文件合并水印异常!有问题的文档名称：【" + pdfOpeJor.GetErrorFilePath() + "】";
            }

            return "";
        }
        /// <summary>
        /// 写动态水印
        /// </summary>
        /// <param name="pdfPath"></param>
        /// <returns></returns>
        public static string MergePDFWithWaterContent(string pdfPath)
        {
            EP_PDF_FACTORY.PDFOperate pdfOpeJor = new EP_PDF_FACTORY.PDFOperate();

            try
            {
                Golobal.Log.Info("Call MergePDFWithWaterContent");
                // The watermark items come from the shared TBContext project info. Success returns
                // pdfPath and failure returns a message, both non-empty, so callers must compare
                // the result with pdfPath.
                if (!pdfOpeJor.MergePDFWithWaterContent(pdfPath, @global.TBContext.Instance.ProjectFileInfo.dicWaterItems))
                {
                    return RtnErrorMessage(pdfOpeJor.ErrorMessage, "");
                }
            }
            catch (System.Exception ex)
            {
                return RtnErrorMessage(pdfOpeJor.ErrorMessage, "");
            }

            return pdfPath;

        }

        public static string MergePDFWithWaterString(string pdfPath, string waterContent)
        {
            var tempPath = Path.Combine(@global.Environments.StartupPath, "FileTemp");
            DirectoryOpi.Exists(tempPath, true);
            EP_PDF_FACTORY.PDFOperate pdfOpeJor = new EP_PDF_FACTORY.PDFOperate();
            try
            {
                Golobal.Log.Info("Call MergePDFWithWaterContent");
                // Fixed style values are passed: gradient -50, opacity 0.5, separation 30,
                // rotation 180, and font collection entry 1 of simsun.ttc.
                if (!pdfOpeJor.MergePDFWithWaterContent(pdfPath, waterContent, gradient: -50, opacity: 0.5f, nSep: 30, rotation: 180,fontPath:"simsun.ttc,1"))
                {
                    return RtnErrorMessage(pdfOpeJor.ErrorMessage, "");
                }
            }
            catch (System.Exception ex)
            {
                return RtnErrorMessage(pdfOpeJor.ErrorMessage, "");
            }

            return pdfPath;

        }

        /// <summary>
        /// Always logs first. Only messages containing either matched phrase (file in use by
        /// another process, or the user-mapped-section error) get the fixed in-use text. Any other
        /// message names errorFilePath inside the brackets.
        /// </summary>
        private static string RtnErrorMessage(string exMessage, string errorFilePath)
        {
            Golobal.Log.Error("合并pdf失败:" + exMessage);
            if (exMessage.Contains("正由另一进程使用")
                || exMessage.Contains("请求的操作无法在使用用户映射区域"))
            {
                return "合并文档有问题！存在文档被占用。";
            }
            else
            {
                return "合并文档有问题!有问题的文档名称：【" + errorFilePath + "】";
            }

        }
    }
}
