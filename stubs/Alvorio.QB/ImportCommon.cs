// Stand-in for the review component Alvorio.ZTB.Core (ImportCommon): copies the empty review database template
// that ships with that component (clearProductDB.db / new.dat beside the program) to the given path; without a template
// an empty file is created, so the caller's own failure path runs when it reads it.
using System;
using System.IO;

namespace Alvorio.ZTB.Core
{
    public static class ImportCommon
    {
        public static void CopyDB(string path) => Copy("clearProductDB.db", path);

        public static void CopyDB2(string path) => Copy("new.dat", path);

        private static void Copy(string template, string path)
        {
            string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, template);
            if (File.Exists(src))
                File.Copy(src, path, true);
            else
                File.WriteAllBytes(path, new byte[0]);
        }
    }
}
