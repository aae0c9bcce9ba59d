using System;
using System.IO;
using System.Reflection;
using RenmeTra.Bizlogic.@global;
using AlvorioWinLib.Common;
using RenmeTra.Bizlogic.Core.Models;

namespace Tests.Modules
{
    /// <summary>
    /// Puts the main program's shipped Module.json where 009 FunctionService reads a module config file
    /// (StartupPath\Assets\Module.json, 3DES with the key "ModuleConfig"); removes it and the files the
    /// startup login writes afterwards.
    /// </summary>
    public sealed class ShippedModule : IDisposable
    {
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        public static string ShippedJson => File.ReadAllText(Path.Combine(Dir, "ShellAssets", "Module.json"));

        public ShippedModule(string json = null)
        {
            // A program's base directory ends with a separator (009 joins "{StartupPath}AreaInfo\\Area.json");
            // the test host's application base does not.
            typeof(Environments).GetField("_startupPath", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.Combine(Dir, "Assets"));
            File.WriteAllText(Path.Combine(Dir, "Assets", "Module.json"), new Trip3DES().EncryptString(json ?? ShippedJson, "ModuleConfig"));
            File.Delete(Path.Combine(Dir, "Area.ini"));
            AuthenticationItem.SetInstance(null);
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(Dir, "Assets", "Module.json"));
            File.Delete(Path.Combine(Dir, "Area.ini"));
            AuthenticationItem.SetInstance(null);
        }
    }
}
