/*
 * Runs a quality-check plug-in by reflection: each method loads an assembly by file name, resolves
 * a type by its full name, creates it with its parameterless constructor and calls its
 * CheckInterfaceInput(string) with the caller's JSON. The three variants differ only in result
 * type, in how the assembly path is found and in error handling.
 */
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace RenmeTra.SmartFormatting.Core.Service
{
    /// <summary>
    /// 清单校验技术实现
    /// </summary>
    public class CheckTech
    {
        public class ReflectionFunction
        {
            /// <summary>
            /// 清单库路径
            /// </summary>
            private string QBToolPath;

            public ReflectionFunction()
            {
                QBToolPath = string.Concat(AppDomain.CurrentDomain.BaseDirectory, "");
            }

            /// <summary>
            /// Any failure (missing file, type or method, constructor error, non-string result) is
            /// logged and yields null instead of throwing.
            /// </summary>
            public string GetInvokeMethod(string dllName,string NameSpace,string jsonObject)
            {
                try
                {
                    Type type = Assembly.LoadFrom(AppDomain.CurrentDomain.BaseDirectory + dllName).GetType(NameSpace);
                    MethodInfo Method = type.GetMethod("CheckInterfaceInput", new Type[] { typeof(string) });
                    object obj = Activator.CreateInstance(type);
                    object[] args = new object[] { jsonObject };
                    return (string)Method.Invoke(obj, args);
                }
                catch (Exception ex)
                {
                    RenmeTra.Bizlogic.Golobal.Log.Error(ex.ToString());
                    
                }
                return null;

            }

            /// <summary>
            /// Errors from loading, lookup, invocation or the cast are not caught and reach the
            /// caller.
            /// </summary>
            public Dictionary<string,string> GetInvokeMethod_List(string dllName, string NameSpace, string jsonObject)
            {
                Type type = Assembly.LoadFrom(AppDomain.CurrentDomain.BaseDirectory + dllName).GetType(NameSpace);
                MethodInfo Method = type.GetMethod("CheckInterfaceInput", new Type[] { typeof(string) });
                object obj = Activator.CreateInstance(type);
                object[] args = new object[] { jsonObject };
                return (Dictionary<string, string>)Method.Invoke(obj, args);
            }
            public QBCheckResult GetInvokeMethod_ListNew(string dllName, string NameSpace, string jsonObject, string Version = "")
            {
                 // Version picks a subfolder, e.g. Version "v2" and dllName "A.dll" give
                 // QBToolPath + "v2\A.dll".
                 string dll = QBToolPath + Version + "\\" + dllName;
                // Falls back to the base directory when no version is given or the versioned file
                // is absent.
                if (string.IsNullOrEmpty(Version) || !File.Exists(dll))
                {
                    dll = AppDomain.CurrentDomain.BaseDirectory + dllName;
                }

                Type type = Assembly.LoadFrom(dll).GetType(NameSpace);
                MethodInfo Method = type.GetMethod("CheckInterfaceInput", new Type[] { typeof(string) });
                object obj = Activator.CreateInstance(type);
                object[] args = new object[] { jsonObject };
                // The plug-in's result is turned into text with ToString and parsed as JSON, so it
                // must return a JSON string.
                return JSONHelper.DeserializeObject<QBCheckResult>(Method.Invoke(obj, args).ToString());
            }
        }
    }
}
