using Prism.Events;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Login.Service.Models;
using RenmeTra.Login.Service.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenmeTra.Login.Service
{
    /// <summary>
    /// 审查结果存证：把标准格式审查的结论、所审文件和结果文件的摘要提交到平台网关
    /// </summary>
    public static class Service_PostQKL
    {
        public static bool Postbiddocumentreview2(bool IsCheckOK, IEventAggregator eventAggregator, List<string> files, string tbfile, string checkresultfile)
        {
            // A null, empty or missing path hashes to "", so absent files never block the
            // submission. For example, two files where the second is missing give "hash1;".
            QKLParamModel param = new QKLParamModel
            {
                user = AuthenticationItem.Instance?.UserGuid ?? "",
                biaoduanno = "",
                checktime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                checkresult = IsCheckOK ? "1" : "0",
                checkresultfile = FileHash(checkresultfile),
                zbconfig = "",
                files = string.Join(";", (files ?? new List<string>()).Select(FileHash)),
                tbfile = tbfile ?? ""
            };
            var result = BridgeInvokeHel.Post<string>("qkl/postbiddocumentreview2", "gateway", "", param, out string msg);
            // Success needs both a non-null result and an empty message; a message means failure
            // even when data came back.
            return result != null && string.IsNullOrEmpty(msg);
        }

        private static string FileHash(string path)
        {
            // The whole file is read into memory before hashing.
            return !string.IsNullOrEmpty(path) && File.Exists(path) ? ComFunction.ComputeHashString(File.ReadAllBytes(path)) : "";
        }
    }
}
