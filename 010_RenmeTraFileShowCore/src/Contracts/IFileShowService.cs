/*
 * Declares the operations a file viewer offers: showing and closing a file, counting signatures,
 * moving by bookmark, page or scroll position, refreshing, and signing a PDF at given positions.
 */
using RenmeTra.FileShow.Core.Models;
using System.Collections.Generic;
using System.Windows.Controls;

namespace RenmeTra.FileShow.Core.Contracts
{
    public interface IFileShowService
    {
        void ShowFile(string filePathName, bool copyNew = false, string fileLX = "");
        void CloseFile();
        int GetSignCount(string filepath, bool isNeedOpenFile = true);
        int GetCefSignCOunt(string filepath, bool isNeedOpenFile = true);
        void GoToBookMark(string bookMark);
        void GoToPagePos(int index);
        int GetVScrollLocation();
        void RefreshControl(bool force = false);
        void SetNoVerifySign(bool isSetNoVerifySign);
        /// <summary>
        /// Returns a string and hands back a count through signCount.
        /// </summary>
        string SignByPos(string pdfpath, out int signCount, string signData, List<BatchSignInfo> signInfoList, bool isSmartSign, bool needPageRange = false);
        void Dispose();
    }
}
