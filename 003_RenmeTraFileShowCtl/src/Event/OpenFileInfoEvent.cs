/*
 * A Prism pub/sub event that carries a file path to open and a file path to close between
 * publishers and subscribers.
 */
using System;
using Prism.Events;

namespace RenmeTra.FileShow.Ctl.Event
{
    public class OpenFileInfoEvent : PubSubEvent<OpenFileInfoEventArgs>
    {

    }

    //传值参数
    public class OpenFileInfoEventArgs : EventArgs
    {
        /// <summary>
        /// 打开文件地址
        /// </summary>
        public string OpenFilePath { get; set; }

        /// <summary>
        /// 关闭文件地址
        /// </summary>
        public string CloseFilePath { get; set; }
    }
}
