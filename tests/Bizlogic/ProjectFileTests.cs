using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using RenmeTra.Bizlogic.global;
using Xunit;

namespace Tests.Bizlogic
{
    /// <summary>Tender file (招标文件) parsing and the project (.etbp) life cycle, on the SQLite path.</summary>
    [Collection("Bizlogic")]
    public class ProjectFileTests
    {
        const string Letter = "投标函";

        /// <summary>
        /// Each test gets its own new temp folder; it is not deleted afterwards.
        /// </summary>
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bizlogic-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A small tender package: header fields and a Base64 zip holding PBZB.xml, one tender document and the bill.</summary>
        internal static string MakeTenderFile(string dir, string letterCatalog = "1")
        {
            // GetFile(Letter, "1") later finds the letter by this name and FileCatalog.
            // letterCatalog lets callers put it under another catalog.
            string pbzb = "<XiangMuInfo JianSheDW=\"建设单位甲\" ZhaoBiaoDL=\"代理乙\" ProjectType=\"01\" BiaoDuanType=\"1\" UseZBTempName=\"施工招标\" UseZBTempCode=\"T01\" XiangMuMC=\"测试项目\" XiangMuBM=\"XM-001\" AreaName=\"测试\">"
                + "<BiaoShu><ZBFileTender><ZBFile TenderName=\"zbwj.pdf\" FileName=\"招标文件\" TenderLx=\"1\" FileLx=\"1\"/>"
                + "<ZBFile TenderName=\"zbqd.xml\" FileName=\"工程量清单\" TenderLx=\"2\" FileLx=\"2\"/></ZBFileTender>"
                + "<TBFileTender><TBFileMx FileName=\"" + Letter + "\" FileLx=\"1\" FileCatalog=\"" + letterCatalog + "\" DisplayType=\"0\" IsNeedQianZhang=\"1\" FileBase64=\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes("first")) + "\"/></TBFileTender>"
                + "<ZBFileCAD/><NetFile/></BiaoShu><JingJiBiao><QingDan Name=\"清单\"/></JingJiBiao></XiangMuInfo>";
            var zip = new MemoryStream();
            // IsStreamOwner = false keeps the MemoryStream open after the zip stream is disposed.
            // Disposing writes the zip's central directory, and zip.ToArray() still works after
            // it.
            using (var zs = new ZipOutputStream(zip) { IsStreamOwner = false })
            {
                // Entry names match the TenderName values listed in PBZB.xml.
                foreach (var (name, data) in new[] { ("PBZB.xml", Encoding.UTF8.GetBytes(pbzb)), ("zbwj.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 tender")), ("zbqd.xml", Encoding.UTF8.GetBytes("<QD/>")) })
                {
                    zs.PutNextEntry(new ZipEntry(name));
                    zs.Write(data, 0, data.Length);
                }
            }
            string file = Path.Combine(dir, "招标文件.zbf");
            // The outer file is plain UTF-8 XML with header fields. The whole zip goes
            // Base64-encoded into ZBFileContent.
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><ZBFile>"
                + "<BiaoDuanName>一标段</BiaoDuanName><BiaoDuanNo>BD-01</BiaoDuanNo>"
                + "<ZBRPublicKey CAType=\"2\">AQID</ZBRPublicKey><ZBREncryptPublicKey>BAUG</ZBREncryptPublicKey>"
                + "<Version>2.0</Version><ZBGuid>zb-guid-1</ZBGuid><CreateData>2026-01-02</CreateData>"
                + "<SoftName>招标工具</SoftName><PlatFormCode>P01</PlatFormCode>"
                + "<ZBFileContent>" + Convert.ToBase64String(zip.ToArray()) + "</ZBFileContent></ZBFile>", Encoding.UTF8);
            return file;
        }

        [Fact]
        public void ProjectIsCreatedSavedAndOpenedAgain()
        {
            string dir = NewDir();
            var ctx = TBContext.Instance;
            // Start from the basic database the program makes at first run (other tests edit it).
            File.Delete(Environments.BasicDBPath);
            // Recreated after the delete, so this test starts from the first-run database.
            ctx.BasicDB = BasicDB.CreateNewInstance();
            var zb = ZBFileInfo.CreateInstance(ctx.Area, Path.Combine(dir, "zb"));
            // InitFormFile reads only the outer header. ProjectType and ZBMoBanFileName are
            // checked after SeparateZBFile has unpacked the zip.
            zb.InitFormFile(MakeTenderFile(dir));
            Assert.Equal("一标段", zb.BiaoDuanMC);
            Assert.Equal("zb-guid-1", zb.ZBGuid);
            Assert.Equal("2", zb.ZBFileCAType);
            zb.SeparateZBFile();
            // ProjectType "01" in PBZB.xml reads back as "1".
            Assert.Equal("1", zb.ProjectType);
            Assert.Equal("zbwj.pdf", zb.ZBMoBanFileName);
            string project = Path.Combine(dir, "测试工程.etbp");

            ctx.ProjectFileInfo.CreateProject(project, zb);
            Assert.True(ctx.SaveProject());
            Assert.True(ctx.ProjectFileInfo.OpenProject(project));
            Assert.Equal("测试项目", ctx.ProjectFileInfo.CurrentProject.XiangMuMC);
            Assert.Equal("first", File.ReadAllText(ctx.ProjectFileInfo.GetFile(Letter, "1")));

            // A second file under the same name and catalog is what GetFile returns after saving
            // and reopening.
            ctx.ProjectFileInfo.InsertFiles(Guid.NewGuid().ToString(), Letter, Encoding.UTF8.GetBytes("second"), "0", "1", "1");
            Assert.True(ctx.SaveProject());
            // Close before reopening, so the next read comes from the saved .etbp file.
            ctx.CloseProject();

            Assert.True(ctx.ProjectFileInfo.OpenProject(project));
            Assert.Equal("second", File.ReadAllText(ctx.ProjectFileInfo.GetFile(Letter, "1")));
            ctx.CloseProject();
        }
    }
}
