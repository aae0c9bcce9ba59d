using System;
using System.IO;
using System.Reflection;

namespace AlvorioWinLib.Common
{
    public static class Reflect
    {
        /// <summary>Loads an assembly from its path; a relative path is taken from the program's folder.</summary>
        public static Assembly LoadAssembly(string path)
        {
            if (!Path.IsPathRooted(path)) path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            return Assembly.LoadFrom(path);
        }
    }
}
