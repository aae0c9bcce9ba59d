using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace AlvorioWinLib.Common
{
    /// <summary>
    /// Resource look-ups. A resource address is "assembly path;Namespace.ResourceClass.ItemName" (the ScanFileResource
    /// setting): the class name is the part after ';' without its last segment, the item name is that last segment.
    /// </summary>
    public static class ResourceHelper
    {
        public const string MenuBarResourceName = "MenuBar.xml";

        public static string getResouceClassNameFromResourceUrl(string resourceUrl)
        {
            string fullName = resourceUrl.Substring(resourceUrl.IndexOf(';') + 1);
            int dot = fullName.LastIndexOf('.');
            return dot < 0 ? fullName : fullName.Substring(0, dot);
        }

        public static string getNameFromFullName(string fullName)
        {
            return fullName.Substring(fullName.LastIndexOfAny(new[] { '.', ';' }) + 1);
        }

        /// <summary>
        /// The menu bar configuration (&lt;ConfigItems&gt;&lt;Navis&gt;&lt;NaviItem …/&gt;): the embedded resource named
        /// "*MenuBar.xml" of a loaded assembly (the entry assembly first).
        /// </summary>
        public static XmlDocument ReadMenuBarXml_From_Resource()
        {
            var assemblies = new System.Collections.Generic.List<Assembly>();
            if (Assembly.GetEntryAssembly() != null) assemblies.Add(Assembly.GetEntryAssembly());
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly assembly in assemblies)
            {
                if (assembly.IsDynamic) continue;
                foreach (string name in assembly.GetManifestResourceNames())
                {
                    if (!name.EndsWith(MenuBarResourceName, StringComparison.OrdinalIgnoreCase)) continue;
                    using (Stream stream = assembly.GetManifestResourceStream(name))
                    {
                        var doc = new XmlDocument();
                        doc.Load(stream);
                        return doc;
                    }
                }
            }
            throw new InvalidOperationException("Menu bar resource " + MenuBarResourceName + " not found.");
        }
    }
}
