/*
 * Writes log lines asynchronously. Callers on any thread format an entry, echo it to Trace and put
 * it on a shared queue. One background thread drains the queue into a daily file under the
 * application base folder. The queue is guarded with Monitor, and an AutoResetEvent wakes the
 * writer whenever it is flagged as sleeping. LogEnable and DefaultLevel are static switches read
 * on every call, and entries below DefaultLevel are dropped before queuing. When the day's file
 * passes 102400 KB, it is copied to a numbered file and emptied.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Alvorio.WebRequestClient.Utils
{
    /// <summary>
    /// 日志类
    /// 按日期生成Log文件
    /// 每个文件最大为100MB,超出后将原文件另存为带序号的新文件
    /// </summary>
    public class LogUtil
    {
        /// <summary>
        /// 日志级别
        /// </summary>
        public enum Level
        {
            /// <summary>
            /// Levels are compared numerically in WriteLog. With DefaultLevel Warn (3), Warn and
            /// Error pass while Info and Debug are dropped. Setting off (5) drops everything, since
            /// no message is written at that level.
            /// </summary>
            all = 0,
            Debug = 1,
            Info = 2,
            Warn = 3,
            Error = 4,
            off = 5
        }

        /// <summary>
        /// 日志线程
        /// </summary>
        private static readonly Thread _writeLog = new Thread(Writes) { IsBackground = true };

        /// <summary>
        /// 日志队列
        /// </summary>
        private static readonly Queue<string> _logInfoQueue = new Queue<string>();

        /// <summary>
        /// 日志保存路径
        /// </summary>
        private static readonly string LOG_PATH = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "log_http/";

        /// <summary>
        /// 日志线程是否正在睡眠
        /// </summary>
        private static bool _isSleep = false;

        /// <summary>
        /// 日志线程控制对象
        /// </summary>
        private static AutoResetEvent _waitLogObj = new AutoResetEvent(false);

        /// <summary>
        /// 日志线程状态
        /// </summary>
        private static bool _threadState = true;

        #region Constructor - 构造函数。启动日志线程。

        /// <summary>
        /// 构造函数
        /// </summary>
        static LogUtil()
        {
            // The writer is a background thread, so it does not keep the process alive; entries
            // still queued when the process exits may not reach the file. It starts the first time
            // the class is used.
            _writeLog.Start();
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~LogUtil()
        {
            // The flag and event are static, so finalizing any LogUtil instance ends the one
            // shared writer thread: the Set wakes it, and the loop sees _threadState false and
            // returns.
            _threadState = false;
            _waitLogObj.Set();
        }

        #endregion

        /// <summary>
        /// 日志控制开关
        /// </summary>
        public static bool LogEnable = true;


        /// <summary>
        /// 日志级别，日志级别从小到大排序。
        /// 要记录的日志级别高于默认级别
        /// </summary>
        public static Level DefaultLevel = Level.Debug;


        #region Info 信息

        /// <summary>
        /// 输出信息
        /// </summary>
        /// <param name="message">信息</param>
        public static void LogInfo(string message)
        {
            WriteLog(Level.Info, message);
        }

        /// <summary>
        /// 输出信息
        /// </summary>
        /// <param name="format">格式</param>
        /// <param name="input">参数</param>
        public static void LogInfo(string format, params object[] input)
        {
            WriteFormat(Level.Info, format, input);
        }

        #endregion

        #region Debug 调试

        /// <summary>
        /// 输出调试信息
        /// </summary>
        /// <param name="message">信息</param>
        public static void LogDebug(string message)
        {
            WriteLog(Level.Debug, message);
        }

        /// <summary>
        /// 输出调试信息
        /// </summary>
        /// <param name="format">格式</param>
        /// <param name="input">参数</param>
        public static void LogDebug(string format, params object[] input)
        {
            WriteFormat(Level.Debug, format, input);
        }

        #endregion

        #region Warning - 警告

        /// <summary>
        /// 输出警告信息
        /// </summary>
        /// <param name="message">信息</param>
        public static void LogWarn(string message)
        {
            WriteLog(Level.Warn, message);
        }

        /// <summary>
        /// 输出警告信息
        /// </summary>
        /// <param name="format">格式</param>
        /// <param name="input">参数</param>
        public static void LogWarn(string format, params object[] input)
        {
            WriteFormat(Level.Warn, format, input);
        }

        #endregion

        #region Error-错误

        /// <summary>
        /// 输出错误信息
        /// </summary>
        /// <param name="message">信息</param>
        public static void LogError(string message)
        {
            WriteLog(Level.Error, message);
        }

        /// <summary>
        /// 输出错误信息
        /// </summary>
        /// <param name="format">格式</param>
        /// <param name="input">参数</param>
        public static void LogError(string format, params object[] input)
        {
            WriteFormat(Level.Error, format, input);
        }

        #endregion

        #region Exception - 异常

        /// <summary>
        /// 输出异常信息
        /// </summary>
        /// <param name="e">异常对象</param>
        /// <param name="message">信息</param>
        public static void LogException(Exception e, string message)
        {
            // Checking LogEnable here skips building the message text. WriteLog still applies the
            // level check, where Error passes every DefaultLevel except off.
            if (!LogEnable)
            {
                return;
            }

            WriteLog(Level.Error, message + "\r\n详细异常信息：" + e);
        }

        /// <summary>
        /// 输出异常信息
        /// </summary>
        /// <param name="e">异常对象</param>
        /// <param name="format">格式</param>
        /// <param name="input">参数</param>
        public static void LogException(Exception e, string format, params object[] input)
        {
            if (!LogEnable)
            {
                return;
            }

            WriteLog(Level.Error, string.Format(format, input) + "\r\n详细异常信息：" + e);
        }

        #endregion

        /// <summary>
        /// 写出调试格式化的数据
        /// </summary>
        /// <param name="level">日志级别</param>
        /// <param name="format">格式化字符串</param>
        /// <param name="input">拼接参数</param>
        private static void WriteFormat(Level level, string format, params object[] input)
        {
            if (!LogEnable)
            {
                return;
            }
            WriteLog(level, string.Format(format, input));
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="level">日志级别</param>
        /// <param name="message">日志信息</param>
        private static void WriteLog(Level level, string message)
        {
            if (!LogEnable || level < DefaultLevel)
            {
                return;
            }

            // The entry has the form Level|[timestamp]|message. The level prints by its enum name,
            // such as Info or Error, and the timestamp has a two-digit year and milliseconds.
            string logInfo = string.Format("{0}|[{1}]|{2}", level, DateTime.Now.ToString("yyMMdd HH:mm:ss.fff"), message);

            //输出到调试跟踪窗口
            Trace.WriteLine(logInfo);

            //添加队列
            Monitor.Enter(_logInfoQueue);
            _logInfoQueue.Enqueue(logInfo);
            Monitor.Exit(_logInfoQueue);

            //如果处于睡眠状态，唤醒线程
            if (_isSleep)
            {
                // The writer only waits after setting _isSleep. Because the event is auto-reset, a
                // Set issued before the writer reaches WaitOne stays signalled and lets it through
                // once.
                _waitLogObj.Set();
            }
        }

        /// <summary>
        /// 日志线程中实际写文件操作
        /// </summary>
        private static void Writes()
        {
            while (_threadState)
            {
                if (LogEnable)
                {
                    _isSleep = false;
                    StreamWriter writer = null;
                    try
                    {
                    //文件夹路径不存在，则创建文件夹
                    if (!Directory.Exists(LOG_PATH))
                    {
                        Directory.CreateDirectory(LOG_PATH);
                    }

                    //使用当天日期命名
                    string path = LOG_PATH + DateTime.Now.ToString("yyyy-MM-dd") + ".log";
                    // Append mode, so later passes on the same day add to the same file. The date
                    // is read once per pass, so a pass running past midnight finishes in the
                    // earlier file.
                    writer = new StreamWriter(path, true);

                    // Each entry is dequeued under the lock and written after the lock is
                    // released, so producers wait only for the dequeue, not for file I/O.
                    while (_logInfoQueue.Count > 0)
                    {
                        Monitor.Enter(_logInfoQueue);
                        string log = _logInfoQueue.Dequeue();
                        Monitor.Exit(_logInfoQueue);

                        writer.WriteLine(log);

                        // GetFileSize reports whole kilobytes, so 102400 means 100 MB. The size is
                        // read from disk, so it counts only what the writer has already flushed.
                        if (GetFileSize(path) > 102400)
                        {
                            writer.Flush();
                            writer.Close();
                            // To roll over, the full file is copied to the first free numbered
                            // name, reopened without append to empty it, then reopened for
                            // appending. For example, "yyyy-MM-dd.log" is copied to
                            // "yyyy-MM-dd.log.1.log", or to ".2.log" if ".1.log" exists.
                            AddTimeStamp(path);
                            writer = new StreamWriter(path, false);
                            writer.Write("");
                            writer.Flush();
                            writer.Close();
                            writer = new StreamWriter(path, true);
                        }
                    }
                    writer.Flush();
                    writer.Close();
                    }
                    catch (IOException)
                    {
                        // An IOException ends this pass. The writer is disposed, any dispose
                        // failure is ignored, and entries not yet dequeued wait for the next
                        // wake-up.
                        try
                        {
                            if (writer != null)
                            {
                                writer.Dispose();
                            }
                        }
                        catch (IOException)
                        {
                        }
                    }
                    _isSleep = true;
                    _waitLogObj.WaitOne();
                }
                else
                {
                    // With LogEnable off, WriteLog queues nothing and the thread just waits. Once
                    // the switch is on again, the next WriteLog sees _isSleep and wakes it.
                    _isSleep = true;
                    _waitLogObj.WaitOne();
                }
            }
        }

        /// <summary>
        /// 返回文件大小(KB)
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static long GetFileSize(string path)
        {
            long size = 0;
            if (File.Exists(path))
            {
                FileInfo fileInfo = new FileInfo(path);
                // Integer division: 1023 bytes gives 0 and 2048 gives 2, and a missing file counts
                // as 0.
                size = fileInfo.Length / 1024;
            }
            return size;
        }

        /// <summary>
        /// 当日志文件达到一定大小时，将原来的文件另存为带序号的新文件
        /// </summary>
        /// <param name="path"></param>
        private static void AddTimeStamp(string path)
        {
            // Counts up from 1 to the first name not yet on disk, so earlier numbered files are
            // never overwritten.
            int i = 0;
            string newPath;
            do
            {
                i++;
                newPath = path + "." + i.ToString() + ".log";
            } while (File.Exists(newPath));

            File.Copy(path, newPath);
        }
    }
}
