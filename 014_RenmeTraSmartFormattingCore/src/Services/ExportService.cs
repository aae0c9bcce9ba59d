/*
 * Writes check results to CSV files. ExportExcel picks a pipeline by result type and always writes
 * two files: a full CSV at the requested path and a "_backup" copy capped at 50 data rows. The
 * normal pipeline reads error records through ABDBHelper from a SQLite-style database chosen by
 * result type. When the current format file ends in "new.anbiaoformat", it filters those records
 * down to the manual-check nodes listed in that file. The optimisation pipeline takes its rows
 * from OptimizeTech instead, and EscapeCsv quotes every field in every row.
 */
using RenmeTra.AccurateBid.Core.Helpers;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.global;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Service;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace RenmeTra.SmartFormatting.Core.Services
{
    /// <summary>
    /// Holds no state between calls, so each export reopens its data source and re-reads the format
    /// file from CheckBSResult.CheckParam.
    /// </summary>
    public class ExportService : IExportService
    {
        /// <summary>
        /// A path ending in ".xls" or ".xlsx" is rewritten to ".csv", so "out.xlsx" becomes
        /// "out.csv". EndsWith is case-sensitive here, so "OUT.XLSX" keeps its extension. The full
        /// export runs first and the capped "_backup" export second; if the first throws, no backup
        /// is written.
        /// </summary>
        public void ExportExcel(string FilePath, string ResultType)
        {
            if (FilePath.EndsWith(".xls") || FilePath.EndsWith(".xlsx"))
            {
                FilePath = Path.ChangeExtension(FilePath, ".csv");
            }
            //导出结果
            if (ResultType == "方案优化说明")
            {
                ExportToCsv_Optimize(FilePath);
                ExportToCsv_Optimize2(FilePath);
            }
            else
            {
                ExportToCsv_Normal(FilePath, ResultType);
                ExportToCsv_Normal2(FilePath, ResultType);
            }
        }

        /// <summary>
        /// Writes every qualifying error record to filePath, replacing any existing file. If the
        /// chosen database file does not exist it returns without creating or touching the CSV.
        /// </summary>
        private void ExportToCsv_Normal(string filePath, string ResultType)
        {
            string DBpath = Environments.TemplateSavaPath + @"global\AcurateBid.db";
            // The default database lives under TemplateSavaPath, while the two special result
            // types read their own databases under StartupPath.
            if (ResultType == "智能排版方案合规性提示")
            {
                DBpath = Environments.StartupPath + @"global\smarttp_Error.db";
            }
            else if (ResultType == "方案优化说明")
            {
                DBpath = Environments.StartupPath + @"global\smarttp_Optimize.db";
            }
            if (!File.Exists(DBpath))
            {
                return;
            }
            // Declared outside the try so the finally block can close the connection even when
            // opening the writer or querying fails.
            ABDBHelper dBHelper = null;
            try
            {
                dBHelper = new ABDBHelper(DBpath);
                using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    // 写入表头
                    writer.WriteLine("序号,检查项,要求,摘要,详情,文档,源文档,源段落,源页码");

                    List<CheckPointError> list = new List<CheckPointError>();
                    // The suffix is compared in lower case, so "X_New.AnbiaoFormat" also takes the
                    // filtered path.
                    if (!String.IsNullOrEmpty(CheckBSResult.CheckParam.AnbiaoFormatPath) && CheckBSResult.CheckParam.AnbiaoFormatPath.ToLower().EndsWith("new.anbiaoformat"))
                    {
                        // Records are first fetched for a fixed identifier; if that returns null
                        // or nothing, the query is repeated with null, and that fallback result is
                        // used instead.
                        List<CheckPointError> alllist = dBHelper.GetAllErrorInfo("cefb1209-c926-c4de-c957-ec5c76f0d022");
                        if (alllist == null || alllist.Count < 1)
                        {
                            alllist = dBHelper.GetAllErrorInfo(null);
                        }
                        FormatInfoNew formatInfoNew = GetFormatInfoNew(CheckBSResult.CheckParam.AnbiaoFormatPath);
                        List<Sites> sites = formatInfoNew.anbiaoformat.sites;
                        foreach (Sites site in sites)
                        {
                            // Only nodes whose isrengong is exactly the string "1" contribute
                            // rows. Output order follows the file's site order, then node order,
                            // then database order within each node; a nodecode that appears twice
                            // adds its records twice.
                            List<Nodes> nodes = site.nodes.Where(s => s.isrengong == "1").ToList();
                            foreach (Nodes k in nodes)
                            {
                                List<CheckPointError> chooseList = alllist.Where(s => s.CheckPointTypeCode == k.nodecode).ToList();
                                if (chooseList != null && chooseList.Count > 0) list.AddRange(chooseList);
                            }
                        }
                    }
                    else
                    {
                        list = dBHelper.GetAllErrorInfo(null);
                    }

                    // The serial number counts only written rows, so records with an empty
                    // CheckPointName leave no gap. For example, records named "A", "", "B" are
                    // numbered 1 and 2.
                    int i = 0;
                    foreach (CheckPointError model in list)
                    {
                        if (!string.IsNullOrEmpty(model.CheckPointName))
                        {
                            i++;
                            // 写入数据行（注意处理特殊字符如逗号）
                            string line = EscapeCsv(i.ToString()) + ","
                                      + EscapeCsv(model.CheckPointName) + ","
                                      + EscapeCsv(model.CheckPointRequirement) + ","
                                      + EscapeCsv(model.ErrorSummary) + ","
                                      + EscapeCsv(model.ErrorSummaryDetail) + ","
                                      + EscapeCsv(model.DocName) + ","
                                      + EscapeCsv(model.ErrorRun) + ","
                                      + EscapeCsv(model.ErrorParagraph) + ","
                                      + EscapeCsv(model.ErrorPage);
                            writer.WriteLine(line);
                        }
                    }
                    writer.Flush();
                }
            }
            catch (Exception e)
            {
                // Logs the exception and rethrows it unchanged, so callers still see the failure
                // while the finally block closes the database.
                ILog gLog = RenmeTra.Bizlogic.Golobal.Log;
                gLog.Info("导出smart错误日志：" + e);
                throw;
            }
            finally
            {
                if (dBHelper != null)
                {
                    dBHelper.CloseDB();
                }
            }
        }

        /// <summary>
        /// Same selection and filtering as ExportToCsv_Normal, but it writes to the "_backup"
        /// variant of filePath and stops after 50 written rows. The backup path is derived only
        /// after the database check, so a missing database produces no backup file either.
        /// </summary>
        private void ExportToCsv_Normal2(string filePath, string ResultType)
        {
            string DBpath = Environments.TemplateSavaPath + @"global\AcurateBid.db";
            if (ResultType == "智能排版方案合规性提示")
            {
                DBpath = Environments.StartupPath + @"global\smarttp_Error.db";
            }
            else if (ResultType == "方案优化说明")
            {
                DBpath = Environments.StartupPath + @"global\smarttp_Optimize.db";
            }
            if (!File.Exists(DBpath))
            {
                return;
            }
            filePath = GetBackupFilePath(filePath);
            ABDBHelper dBHelper = null;
            try
            {
                dBHelper = new ABDBHelper(DBpath);
                using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    // 写入表头
                    writer.WriteLine("序号,检查项,要求,摘要,详情,文档,源文档,源段落,源页码");

                    List<CheckPointError> list = new List<CheckPointError>();
                    if (!String.IsNullOrEmpty(CheckBSResult.CheckParam.AnbiaoFormatPath) && CheckBSResult.CheckParam.AnbiaoFormatPath.ToLower().EndsWith("new.anbiaoformat"))
                    {
                        List<CheckPointError> alllist = dBHelper.GetAllErrorInfo("cefb1209-c926-c4de-c957-ec5c76f0d022");
                        if (alllist == null || alllist.Count < 1)
                        {
                            alllist = dBHelper.GetAllErrorInfo(null);
                        }
                        FormatInfoNew formatInfoNew = GetFormatInfoNew(CheckBSResult.CheckParam.AnbiaoFormatPath);
                        List<Sites> sites = formatInfoNew.anbiaoformat.sites;
                        foreach (Sites site in sites)
                        {
                            List<Nodes> nodes = site.nodes.Where(s => s.isrengong == "1").ToList();
                            foreach (Nodes k in nodes)
                            {
                                List<CheckPointError> chooseList = alllist.Where(s => s.CheckPointTypeCode == k.nodecode).ToList();
                                if (chooseList != null && chooseList.Count > 0) list.AddRange(chooseList);
                            }
                        }
                    }
                    else
                    {
                        list = dBHelper.GetAllErrorInfo(null);
                    }

                    int i = 0;
                    foreach (CheckPointError model in list)
                    {
                        if (!string.IsNullOrEmpty(model.CheckPointName))
                        {
                            i++;
                            // 写入数据行（注意处理特殊字符如逗号）
                            string line = EscapeCsv(i.ToString()) + ","
                                      + EscapeCsv(model.CheckPointName) + ","
                                      + EscapeCsv(model.CheckPointRequirement) + ","
                                      + EscapeCsv(model.ErrorSummary) + ","
                                      + EscapeCsv(model.ErrorSummaryDetail) + ","
                                      + EscapeCsv(model.DocName) + ","
                                      + EscapeCsv(model.ErrorRun) + ","
                                      + EscapeCsv(model.ErrorParagraph) + ","
                                      + EscapeCsv(model.ErrorPage);
                            writer.WriteLine(line);
                            // The limit is checked after the write, so at most 50 data rows follow
                            // the header. Skipped unnamed records do not count toward it.
                            if (i == 50)
                            {
                                break;
                            }
                        }
                    }
                    writer.Flush();
                }
            }
            catch (Exception e)
            {
                ILog gLog = RenmeTra.Bizlogic.Golobal.Log;
                gLog.Info("导出smart错误日志：" + e);
                throw;
            }
            finally
            {
                if (dBHelper != null)
                {
                    dBHelper.CloseDB();
                }
            }
        }

        /// <summary>
        /// Writes optimisation rows from OptimizeTech to filePath. Unlike the normal export, it has
        /// no source-run column and adds OptimizeResult as the last column. There is no try/catch
        /// here, so any failure from GetOptimizeInfo or the writer reaches ExportExcel directly
        /// without logging.
        /// </summary>
        private void ExportToCsv_Optimize(string filePath)
        {
            OptimizeTech optimizeTech = new OptimizeTech();//修正和优化情况
            var list = optimizeTech.GetOptimizeInfo();


            using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                // 写入表头
                writer.WriteLine("序号,检查项,要求,源文摘要,详情,文档,源段落,源页码,全部");


                int i = 0;
                foreach (var model in list)
                {
                    if (!string.IsNullOrEmpty(model.CheckPointName))
                    {
                        i++;
                        // 写入数据行（注意处理特殊字符如逗号）
                        string line = EscapeCsv(i.ToString()) + ","
                                  + EscapeCsv(model.CheckPointName) + ","
                                  + EscapeCsv(model.CheckPointRequirement) + ","
                                  + EscapeCsv(model.ErrorSummary) + ","
                                  + EscapeCsv(model.ErrorSummaryDetail) + ","
                                  + EscapeCsv(model.DocName) + ","
                                  + EscapeCsv(model.ErrorParagraph) + ","
                                  + EscapeCsv(model.ErrorPage) + ","
                                  + EscapeCsv(model.OptimizeResult);
                        writer.WriteLine(line);
                    }
                }
                writer.Flush();
            }
        }
        /// <summary>
        /// Calls GetOptimizeInfo a second time rather than sharing ExportToCsv_Optimize's list. It
        /// writes the same columns to the "_backup" path and stops after 50 named rows.
        /// </summary>
        private void ExportToCsv_Optimize2(string filePath)
        {
            OptimizeTech optimizeTech = new OptimizeTech();//修正和优化情况
            var list = optimizeTech.GetOptimizeInfo();
            filePath = GetBackupFilePath(filePath);

            using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                // 写入表头
                writer.WriteLine("序号,检查项,要求,源文摘要,详情,文档,源段落,源页码,全部");
                int i = 0;
                foreach (var model in list)
                {
                    if (!string.IsNullOrEmpty(model.CheckPointName))
                    {
                        i++;
                        // 写入数据行（注意处理特殊字符如逗号）
                        string line = EscapeCsv(i.ToString()) + ","
                                  + EscapeCsv(model.CheckPointName) + ","
                                  + EscapeCsv(model.CheckPointRequirement) + ","
                                  + EscapeCsv(model.ErrorSummary) + ","
                                  + EscapeCsv(model.ErrorSummaryDetail) + ","
                                  + EscapeCsv(model.DocName) + ","
                                  + EscapeCsv(model.ErrorParagraph) + ","
                                  + EscapeCsv(model.ErrorPage) + ","
                                  + EscapeCsv(model.OptimizeResult);
                        writer.WriteLine(line);
                        if (i == 50)
                        {
                            break;
                        }
                    }
                }
                writer.Flush();
            }
        }

        /// <summary>
        ///     在原路径创建添加_backup结尾的文件路径
        /// </summary>
        /// <param name="filePath">源文件完整路径</param>
        /// <returns>转换后的目标路径</returns>
        static string GetBackupFilePath(string filePath)
        {
            // 分解路径组件
            string directory = Path.GetDirectoryName(filePath);
            // Keeps the original extension and inserts the suffix before it, so "C:\out\r.csv"
            // becomes "C:\out\r_backup.csv". An existing backup file is overwritten by the
            // callers' StreamWriter.
            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);

            // 添加新后缀
            string newFileName = fileNameWithoutExt + "_backup" + extension;

            // 路径拼接
            return Path.Combine(directory, newFileName);
        }






        /// <summary>
        /// Returns an empty field for null, empty or whitespace-only input, so a value of "   " is
        /// written as nothing rather than as spaces.
        /// </summary>
        private string EscapeCsv(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return "";
            }

            // Quotes a field only when it contains a comma, a double quote, CR or LF, and doubles
            // any embedded quotes. For example, "a,b" becomes "\"a,b\"" and a"b becomes
            // "\"a\"\"b\"". Any other text passes through unchanged.
            if (str.Contains(",") || str.Contains("\"") || str.Contains("\n") || str.Contains("\r"))
            {
                return "\"" + str.Replace("\"", "\"\"") + "\"";
            }

            return str;
        }





        /// <summary>
        /// GetFormatInfo从anbiaoformat文件返回设置
        /// </summary>
        /// <param name="anbiaoformat">路径</param>
        /// <returns>设置类</returns>
        private static FormatInfoNew GetFormatInfoNew(string anbiaoformat)
        {
            string content = "";
            try
            {

                content = GetFormatTxtStr(anbiaoformat);


                // Deserializes with Json.NET only when the text mentions both "anbiaoformat" and
                // "sites"; otherwise it returns a default FormatInfoNew, whose members are
                // whatever that type initialises them to.
                if (content.Contains("anbiaoformat") && content.Contains("sites"))
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<FormatInfoNew>(content);
                }
                else
                {
                    return new FormatInfoNew();
                }
            }
            catch (Exception e)
            {
                // Logs the text that was read (empty if reading itself failed) together with the
                // exception, then rethrows. Both read and parse failures surface to the export
                // method, which logs them again.
                RenmeTra.Bizlogic.Golobal.Log.Info("导出：通过anbiaoformat获取格式信息出错：" + content + "\r" + e);
                throw e;
            }
        }


        /// <summary>
        /// GetFormatTxtStr从anbiaoformat文件返回格式字符
        /// </summary>
        /// <param name="anbiaoformat">文件格式</param>
        /// <returns>返回格式字符串</returns>
        private static string GetFormatTxtStr(string anbiaoformat)
        {
            string content = "";
            try
            {
                // The file's encoding is detected by FileEncodingHelper rather than assumed, so
                // the same reader handles format files saved with different encodings.
                Encoding encoding = FileEncodingHelper.GetType(anbiaoformat);
                // Trimming strips every leading '[' and every trailing ']', so a file holding a
                // one-element JSON array such as "[{...}]" yields the bare object "{...}". A file
                // holding several objects would still contain the separating "},{" after trimming.
                content = System.IO.File.ReadAllText(anbiaoformat, encoding).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' });
                // The whole file content is written to the info log on every successful read.
                RenmeTra.Bizlogic.Golobal.Log.Info("设置msg " + content + "\r");
            }
            catch (Exception e)
            {
                RenmeTra.Bizlogic.Golobal.Log.Info("导出：通过anbiaoformat获取格式信息出错：" + content + "\r" + e);
                throw e;
            }
            return content;
        }
    }
}
