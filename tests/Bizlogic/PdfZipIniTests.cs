using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Profile;
using Xunit;

namespace Tests.Bizlogic
{
    /// <summary>PDF merge with watermark, password zip, and the INI history lists.</summary>
    [Collection("Bizlogic")]
    public class PdfZipIniTests
    {
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bizlogic-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string MakePdf(string dir, string name, int pages)
        {
            string path = Path.Combine(dir, name);
            var doc = new Document();
            using (var fs = new FileStream(path, FileMode.Create))
            {
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                for (int i = 0; i < pages; i++)
                {
                    doc.NewPage();
                    doc.Add(new Paragraph(name + " page " + (i + 1)));
                }
                doc.Close();
            }
            return path;
        }

        [Fact]
        public void TwoPdfsAreMergedWithBookmarksAndWatermark()
        {
            string dir = NewDir();
            string a = MakePdf(dir, "a.pdf", 2), b = MakePdf(dir, "b.pdf", 1);
            string jpg = Path.Combine(dir, "water.jpg");
            using (var bmp = new Bitmap(40, 20))
                bmp.Save(jpg, ImageFormat.Jpeg);
            string dest = Path.Combine(dir, "merged.pdf");

            string files = "<files><file id='1' bname='商务标'>" + a + "</file><file id='2' bname='技术标'>" + b + "</file></files>";
            Assert.Equal("", MergePdfFiles.MergePDF(dest, files, true, false, "", jpg));

            var reader = new PdfReader(dest);
            Assert.Equal(3, reader.NumberOfPages);
            Assert.Equal(new[] { "商务标", "技术标" }, SimpleBookmark.GetBookmark(reader).Select(m => (string)m["Title"]));
            for (int p = 1; p <= 3; p++)
                Assert.NotNull(reader.GetPageN(p).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject));
            reader.Close();

            string missing = Path.Combine(dir, "missing.pdf");
            string err = MergePdfFiles.MergePDF(Path.Combine(dir, "m2.pdf"), "<files><file id='1' bname='x'>" + missing + "</file></files>", true, false, "", jpg);
            Assert.Contains(missing, err);
        }

        [Fact]
        public void ZipWithPasswordUnzipsOnlyWithIt()
        {
            string dir = NewDir();
            Directory.CreateDirectory(Path.Combine(dir, "src", "sub"));
            File.WriteAllText(Path.Combine(dir, "src", "a.txt"), "甲");
            File.WriteAllText(Path.Combine(dir, "src", "sub", "b.txt"), "乙");
            string zip = Path.Combine(dir, "out.zip");
            // An older, longer archive of the same name is replaced, not written over in place.
            File.WriteAllBytes(zip, new byte[100000]);

            Assert.Equal("", ZipFile.Instance.MakeZipFile(Path.Combine(dir, "src") + Path.DirectorySeparatorChar, new[] { Path.Combine(dir, "src", "a.txt"), Path.Combine(dir, "src", "sub") }, zip, 6, "pw-1"));
            ZipFile.Instance.UnZipFile(zip, Path.Combine(dir, "ok"), "pw-1");
            Assert.Equal("甲", File.ReadAllText(Path.Combine(dir, "ok", "a.txt")));
            Assert.Equal("乙", File.ReadAllText(Path.Combine(dir, "ok", "sub", "b.txt")));
            Assert.True(new FileInfo(zip).Length < 100000);

            // A wrong password extracts nothing (the WinRAR fallback is not installed here).
            Assert.ThrowsAny<Exception>(() => ZipFile.Instance.UnZipFile(zip, Path.Combine(dir, "bad"), "wrong"));
            Assert.False(File.Exists(Path.Combine(dir, "bad", "a.txt")));

            // A failed zip is reported, not passed off as success.
            string err = ZipFile.Instance.MakeZipFile(dir + Path.DirectorySeparatorChar, new[] { Path.Combine(dir, "src", "a.txt") }, Path.Combine(dir, "no-such-dir", "x.zip"), 6, "", "", false);
            Assert.NotEqual("", err);
        }

        [Fact]
        public void OpenHistoryKeepsTheNineNewest()
        {
            string ini = Path.Combine(RenmeTra.Bizlogic.global.Environments.StartupPath, "ini.ini");
            File.Delete(ini);
            var history = new ProHistory();
            for (int i = 1; i <= 12; i++)
                history.InsertHistory("/work/工程" + i + ".etbp");
            string[] shown = history.ShowHistory();
            Assert.Equal(Enumerable.Range(4, 9).Select(i => "/work/工程" + i + ".etbp"), shown);

            // Opening the oldest entry again moves it to the newest place without dropping it.
            history.InsertHistory("/work/工程4.etbp");
            shown = history.ShowHistory();
            Assert.Equal(9, shown.Length);
            Assert.Equal("/work/工程4.etbp", shown.Last());
        }
    }
}
