using System;
using Prism.Events;

namespace RenmeTra.FileShow.Ctl.Event
{
    /// <summary>
    /// One message carries everything needed to stamp a seal: the page range, the coordinates, the
    /// seal name and the CA password.
    /// </summary>
    public class SignByPosWithPWDEvent : PubSubEvent<SignByPosWithPWDEventArgs>
    {

    }

    //传值参数

    /// <summary>
    /// StartPageNo 刚开始签章页码
    /// EndPageNo 结束签章页码
    /// NowPDFPage 当前pdf展示页码
    /// realX  x坐标
    /// realY  y坐标
    /// NowPDFPath  当前pdf展示的路径
    /// signatureIndex   印章界面返回的印章名
    /// CAPwd     ca控件返回的签章密码
    /// Copypath  copy出来的pdf文件全路径 ，用此路径打开pdfjs
    /// FunctionName 业务名称
    /// </summary>
    public class SignByPosWithPWDEventArgs : EventArgs
    {
     

        /// <summary>
        /// 当前pdf页码
        /// </summary>
        public int NowPDFPage { get; set; }

       
        /// <summary>
        /// x坐标
        /// </summary>
        public float realX { get; set; }

        /// <summary>
        /// y坐标
        /// </summary>
        public float realY { get; set; }
 
        /// <summary>
        /// 当前路径
        /// </summary>
        public string NowPDFPath { get; set; }

        /// <summary>
        /// 印章索引名称
        /// </summary>
        public string signatureIndex { get; set; }

        /// <summary>
        /// ca得到的签章密码
        /// </summary>
        public string CAPwd { get; set; }

        /// <summary>
        /// copy出来的pdf文件全路径
        /// </summary>
        public string Copypath { get; set; }


        /// <summary>
        /// 业务名称
        /// </summary>
        public string FunctionName { get; set; }


        /// <summary>
        /// 刚开始签章页码
        /// </summary>
        public int StartPageNo { get; set; }


        /// <summary>
        /// 最后签章页码
        /// </summary>
        public int EndPageNo { get; set; }

    }
}
