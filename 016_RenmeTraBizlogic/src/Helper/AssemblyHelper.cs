/*
 * Finds and loads assemblies and types from disk. AssemblyResolve acts as an assembly-resolve
 * handler: it turns the requested name into a .dll file name with GetAssemblyName, picks a folder
 * with GetAssemblyPath, and loads the file only if it exists. GetExtType and GetCustomType scan
 * the .dll files in Environments.SoftWareAreaPath for an area-specific or derived implementation
 * of a type and fall back to the type itself. CustomRegisterTypes scans the same folder and lets
 * each IRegisterService implementation add its registrations to a Prism container.
 */
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Core.Entities;
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using RenmeTra.Bizlogic.@global;

namespace RenmeTra.Bizlogic.Helper
{
    public static class AssemblyHelper
    {
        /// <summary>
        /// Returns null when the file is not found, so the runtime's own resolve failure still
        /// applies.
        /// </summary>
        public static Assembly AssemblyResolve(ResolveEventArgs args, bool isModule = false)
        {
            var argsName = new AssemblyName(args.Name).Name;
            // Satellite resource lookups are declined at once instead of being searched for on
            // disk.
            if (argsName.EndsWith(".resources"))
            {
                return null;
            }
            var assemblyName = GetAssemblyName(argsName);
            // For example, a request for "log4net, Version=…" becomes log4net.dll inside
            // SoftWareAreaPath.
            var path = Path.Combine(GetAssemblyPath(assemblyName, isModule), assemblyName);
            if (File.Exists(path))
            {
                return Assembly.LoadFrom(path);
            }
            return null;
        }

        public static string GetAssemblyPath(string assemblyName, bool isModule)
        {
            string assemblyPath;
            var startupPath = Environments.StartupPath;
            // For modules the search moves to a libs folder one level above the startup path, or
            // to that parent folder when libs is missing; this adjusted path is used only by the
            // final else branch.
            if (isModule)
            {
                startupPath = Path.Combine(Environments.StartupPath, @"..\libs\");
                if (!Directory.Exists(startupPath))
                {
                    startupPath = Path.Combine(Environments.StartupPath, @"..\");
                }
            }
            // Matching uses substrings, so any assembly whose name contains one of these markers
            // goes to that branch's folder.
            if (assemblyName.Contains("Alvorio.PingBiao.QingBiao"))
            {
                assemblyPath = GetAssemblyExistsPath(Environments.SoftWareAreaPath, @"清单\");
            }
            else if (assemblyName.Contains("System.Data.SQLite") || assemblyName.Contains("itextsharp"))
            {
                assemblyPath = GetAssemblyExistsPath(Environments.SoftWareAreaPath, @"清单\");
            }
            else if (assemblyName.Contains("log4net"))
            {
                assemblyPath = GetAssemblyExistsPath(Environments.SoftWareAreaPath, "");
            }
            else if (assemblyName.Contains("CefSharp"))
            {
                assemblyPath = GetAssemblyExistsPath(Environments.StartupPath, @"CefLib\");
            }
            else
            {
                assemblyPath = startupPath;
            }
            return assemblyPath;

        }

        /// <summary>
        /// Only joins the two parts; whether the file exists is checked later, in AssemblyResolve.
        /// </summary>
        public static string GetAssemblyExistsPath(string startupPath, string childDir)
        {
            return Path.Combine(startupPath, childDir);
        }

        public static string GetAssemblyName(string argsName)
        {
            return $"{argsName}.dll";
        }


        /// <summary>
        /// 根据当前上下文获取扩展业务的类型，如果不存在则根据基类获取最小基础的类型
        /// </summary>
        public static T GetExtType<T>(object[] args = null)
        {
            // With no TBContext instance the name stays empty, and GetCustomType then searches by
            // inheritance instead of by name.
            var areaType = "";
            if (TBContext.Instance != null)
            {
                // For example, Area "X" and T named "Foo" give "RenmeTra.X.Foo".
                areaType = $"RenmeTra.{TBContext.Instance.Area}.{typeof(T).Name}";
            }
            return GetExtType<T>(areaType, args);
        }

        public static T GetExtType<T>(string typeName, object[] args = null)
        {
            // When args is null, Activator uses the parameterless constructor; a fallback to T
            // itself works only if T is a concrete class.
            return (T)Activator.CreateInstance(GetCustomType<T>(typeName), args);
        }

        /// <summary>
        /// An empty or whitespace typeName selects a search by inheritance; any other value is
        /// looked up as a full type name in each assembly.
        /// </summary>
        public static Type GetCustomType<T>(string typeName = null)
        {
            Type returnType = null;
            // Files are tried in the order Directory.GetFiles lists them, and the loop stops at
            // the first assembly that gives a match.
            foreach (var dll in Directory.GetFiles(Environments.SoftWareAreaPath, "*.dll"))
            {
                // Skips any listed path that no longer exists when it is about to be loaded.
                if (!File.Exists(dll))
                {
                    continue;
                }

                var ass = Assembly.LoadFile(dll);
                if (string.IsNullOrWhiteSpace(typeName))
                {
                    // The Where keeps every concrete class assignable to T, but FirstOrDefault
                    // then accepts only a class whose immediate base class is T, so deeper
                    // subclasses and classes that merely implement an interface T are dropped.
                    returnType = ass.GetTypes().Where(delegate (Type t)
                    {
                        return t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t);
                    }).ToList().FirstOrDefault((Type t) => t.BaseType == typeof(T));
                }
                else
                {
                    // Assembly.GetType returns null when the name is absent, and the search moves
                    // on to the next file.
                    returnType = ass.GetType(typeName);
                }

                if (returnType != null)
                {
                    break;
                }
            }
            // If no assembly matches, T itself is returned.
            return returnType ?? typeof(T);
        }


        /// <summary>
        /// Each concrete IRegisterService class in each .dll is created through its parameterless
        /// constructor and registers its own types; registrations follow the file enumeration
        /// order.
        /// </summary>
        public static void CustomRegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry)
        {
            foreach (var dll in Directory.GetFiles(Environments.SoftWareAreaPath, "*.dll"))
            {
                if (!File.Exists(dll))
                {
                    continue;
                }
                var ass = Assembly.LoadFile(dll);
                var types = ass.GetTypes().Where((Type t) => typeof(IRegisterService).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract);
                foreach (var type in types)
                {
                    var registerService = (IRegisterService)Activator.CreateInstance(type);
                    registerService.RegisterTypes(containerRegistry);
                }
            }
        }
    }
}
