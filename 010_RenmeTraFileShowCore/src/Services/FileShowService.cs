/*
 * Implements IFileShowService as a placeholder in which every member throws NotSupportedException.
 * No viewer behaviour is reachable through this class.
 */
using System;
using System.Collections.Generic;
using RenmeTra.FileShow.Core.Contracts;
using RenmeTra.FileShow.Core.Models;
using System.Windows.Controls;

namespace RenmeTra.FileShow.Core.Services
{
    public class FileShowService : IFileShowService
    {
        public void CloseFile()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Dispose throws as well. A using block or any cleanup path that disposes this service
        /// raises NotSupportedException instead of finishing.
        /// </summary>
        public void Dispose()
        {
            throw new NotSupportedException();
        }

        public int GetCefSignCOunt(string filepath, bool isNeedOpenFile = true)
        {
            throw new NotSupportedException();
        }

        public int GetSignCount(string filepath, bool isNeedOpenFile = true)
        {
            throw new NotSupportedException();
        }

        public int GetVScrollLocation()
        {
            throw new NotSupportedException();
        }

        public void GoToBookMark(string bookMark)
        {
            throw new NotSupportedException();
        }

        public void GoToPagePos(int index)
        {
            throw new NotSupportedException();
        }

        public void RefreshControl(bool force = false)
        {
            throw new NotSupportedException();
        }

        public void SetNoVerifySign(bool isSetNoVerifySign)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Any call, including one with the default copyNew and fileLX, throws before any file is
        /// touched.
        /// </summary>
        public void ShowFile(string filePathName, bool copyNew = false, string fileLX = "")
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// signCount is never assigned. The method always throws before returning, and the compiler
        /// accepts that for an out parameter.
        /// </summary>
        public string SignByPos(string pdfpath, out int signCount, string signData, List<BatchSignInfo> signInfoList, bool isSmartSign, bool needPageRange = false)
        {
            throw new NotSupportedException();
        }
    }
}
