/*
 * Wraps one PDF-to-images conversion as a work item. Build it with both paths, run
 * CalculatePDF2IMage on a worker thread, wait on DoneEvent, then read Result. Result is written
 * before Set, so it is valid once the event fires, and any exception becomes false.
 */
using System;
using System.Threading;

namespace RenmeTra.Bizlogic.Common
{
    public class MyThreads
    {
        private string _pdfFilePath;
        private string _outFilePath;

        public ManualResetEvent DoneEvent { get; private set; }
        public bool Result { get; private set; }
        public MyThreads(string pdfFilePath, string outFilePath)
        {
            _pdfFilePath = pdfFilePath;
            _outFilePath = outFilePath;
            DoneEvent = new ManualResetEvent(false);
        }
        public void CalculatePDF2IMage()
        {
            Result = ConvertToImage();
            DoneEvent.Set();
        }
        public bool ConvertToImage()
        {
            bool flag = false;
            try
            {
                flag = OperatePDF.ConvertAllPDF2Images(_pdfFilePath, _outFilePath);
            }
            catch (Exception ex)
            {
                flag = false;
            }
            return flag;
        }
    }
}
