/*
 * Runs an Execute(string) method from an assembly chosen at run time. Each method resolves the
 * file path through TBContext.ProjectFileInfo.GetQDdllPath, loads the assembly and finds the type
 * by its full name. It then creates an instance with the type's parameterless constructor and
 * passes the JSON string to Execute. The four variants differ only in how they treat the return: a
 * string with errors logged, a string-keyed dictionary, a string produced on a worker task, or a
 * QBCheckResult parsed from JSON.
 */
using RenmeTra.Bizlogic.@global;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace RenmeTra.AccurateBid.Core.Helpers
{
    public class AnBiaoReflectionFunction
    {
        /// <summary>
        /// Every call uses this to turn dllName into a path. A null context or ProjectFileInfo
        /// fails on first use, not in the constructor.
        /// </summary>
        public TBContext TBContext;

        public AnBiaoReflectionFunction(TBContext context)
        {
            this.TBContext = context;
        }
        /// <summary>
        /// Only this variant catches errors. Any failure, from loading the assembly to a non-string
        /// return, is logged and becomes null, so a null result can mean either that Execute
        /// returned null or that the call failed.
        /// </summary>
        public string GetInvokeMethod(string dllName, string NameSpace, string jsonObject)
        {
            try
            {
                // 创建Dll的Assembly对象
                Assembly assembly = Assembly.LoadFrom(TBContext.ProjectFileInfo.GetQDdllPath(dllName));
                // 反射获取类
                Type type = assembly.GetType(NameSpace);
                // 反射获取类中的方法
                MethodInfo executeMethod = type.GetMethod("Execute", new[] { typeof(string) });
                // 创建反射类的对象，用来调用Execute方法
                object instance = Activator.CreateInstance(type);
                // Execute must take exactly one string parameter. For any other signature
                // GetMethod returns null, and the Invoke below then throws NullReferenceException,
                // which the catch logs.
                object[] paramters = new object[] { jsonObject };
                return (string)executeMethod.Invoke(instance, paramters);
            }
            catch (Exception ex)
            {
                Bizlogic.Golobal.Log.Error(ex.ToString());
            }
            return null;
        }
        /// <summary>
        /// With no try block here, load, lookup and cast failures reach the caller, and an
        /// exception thrown inside Execute arrives wrapped in TargetInvocationException.
        /// </summary>
        public Dictionary<string, string> GetInvokeMethod_List(string dllName, string NameSpace, string jsonObject)
        {
            // 创建Dll的Assembly对象
            Assembly assembly = Assembly.LoadFrom(TBContext.ProjectFileInfo.GetQDdllPath(dllName));
            // 反射获取类
            Type type = assembly.GetType(NameSpace);
            // 反射获取类中的方法
            MethodInfo executeMethod = type.GetMethod("Execute", new[] { typeof(string) });
            // 创建反射类的对象，用来调用Execute方法
            object instance = Activator.CreateInstance(type);
            object[] paramters = new object[] { jsonObject };
            // A null return casts to null; any type other than Dictionary<string, string> throws
            // InvalidCastException.
            return (Dictionary<string, string>)executeMethod.Invoke(instance, paramters);
        }
        public string GetInvokeMethod_ListNew(string dllName, string NameSpace, string jsonObject)
        {
            // 创建Dll的Assembly对象
            Assembly assembly = Assembly.LoadFrom(TBContext.ProjectFileInfo.GetQDdllPath(dllName));
            // 反射获取类
            Type type = assembly.GetType(NameSpace);
            // 反射获取类中的方法
            MethodInfo executeMethod = type.GetMethod("Execute", new[] { typeof(string) });
            // 创建反射类的对象，用来调用Execute方法
            object instance = Activator.CreateInstance(type);
            object[] parameters = new object[] { jsonObject };
            // Execute runs on a task, but the loop below waits for it to finish, so the caller
            // stays blocked.
            Task<object> t1 = Task.Factory.StartNew(() => executeMethod.Invoke(instance, parameters));
            while (!t1.IsCompleted)
            {
                // Polls every 40 ms, so the method can return up to about 40 ms after Execute
                // finishes.
                System.Threading.Thread.Sleep(40);
            }
            // Result rethrows a failure inside the task wrapped in AggregateException. A null
            // return from Execute makes ToString throw NullReferenceException.
            return t1.Result.ToString();
        }

        public Models.QBCheckResult GetInvokeMethod_ListNew2(string dllName, string NameSpace, string jsonObject)
        {
            // 创建Dll的Assembly对象
            Assembly assembly = Assembly.LoadFrom(TBContext.ProjectFileInfo.GetQDdllPath(dllName));
            // 反射获取类
            Type type = assembly.GetType(NameSpace);
            // 反射获取类中的方法
            MethodInfo executeMethod = type.GetMethod("Execute", new[] { typeof(string) });
            // 创建反射类的对象，用来调用Execute方法
            object instance = Activator.CreateInstance(type);
            object[] paramters = new object[] { jsonObject };
            // The return value is turned into text with ToString and then parsed as JSON into
            // QBCheckResult, so Execute must return JSON text. A null return throws before any
            // parsing happens.
            return RenmeTra.Bizlogic.Common.JSONHelper.DeserializeObject<RenmeTra.AccurateBid.Core.Models.QBCheckResult>(executeMethod.Invoke(instance, paramters).ToString());
        }
    }
}
