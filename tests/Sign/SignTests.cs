using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using AlvorioCaDotNet;
using Alvorio.Data;
using Newtonsoft.Json.Linq;
using Prism.Events;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.global;
using RenmeTra.FileShow.Ctl.Event;
using RenmeTra.Sign.Core.Services;
using RenmeTra.SigntureService.ViewModels;
using Xunit;

namespace Tests.Sign
{
    /// <summary>The smart-sign launcher (004) on a project made here, and the signature service's pipe (005).</summary>
    [Collection("Bizlogic")]
    public class SignTests
    {
        /// <summary>The CA device of the test: ready, and holding the seals the test gives it.</summary>
        class SealDevice : CABase
        {
            readonly string _seals;
            public string Ext;
            public SealDevice(int caType, string seals) : base(caType) { _seals = seals; }
            /// <summary>
            /// Returning 0 reports the device ready without any hardware.
            /// </summary>
            public override int CAInit(int caType) => 0;
            /// <summary>
            /// Keeps the request's ext so the test can check the license key sent with it.
            /// </summary>
            public override string GetSealInfo(string ext) { Ext = ext; return _seals; }
        }

        /// <summary>
        /// A PNG of width by width/2 with a red ellipse inset 5 px, as base64; e.g. Seal(200) is
        /// 200x100 with a 190x90 ellipse.
        /// </summary>
        static string Seal(int width)
        {
            using (var bmp = new Bitmap(width, width / 2))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                g.FillEllipse(Brushes.Red, 5, 5, width - 10, width / 2 - 10);
                bmp.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Reads a seal image back to check how it was resized.
        /// </summary>
        static int Width(string base64)
        {
            using (var img = Image.FromStream(new MemoryStream(Convert.FromBase64String(base64))))
                return img.Width;
        }

        [Fact]
        public void LoadPopplerPdfViewer_WritesSealsAndPdfsToSign_ThenLaunchFailsWithoutViewer()
        {
            var ctx = TBContext.Instance;
            // The seal source reads the global settings, the project list and the seal size those of the context.
            var basic = BasicDB.Instance;
            var settings = ctx.BasicDB;
            var pfi = (ProjectFileInfo)ctx.ProjectFileInfo;
            // Every shared setting changed below is saved here and restored in the finally.
            string oldFile = pfi.ProjectFile, oldPdfOpen = settings.PdfOpenType, oldOrg = settings.OrgPdfOpenType, oldCode = basic.PdfDisplayCode, oldWidth = settings.SignImgageResizeBaseWidth;
            ProjectInfor oldProject = pfi.CurrentProject;
            string dir = Path.Combine(Path.GetTempPath(), "sign-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Where the launcher writes its argument file, built the same way as the program's own
            // paths so the cleanup finds it.
            string pkgDir = Environments.StartupPath + "\\EpPdfviewer-pkg", argsDir = pkgDir + "\\qtArgumentsFile", argsFile = argsDir + "\\qtArgumentsFile.txt";
            try
            {
                // A project: two files marked as PDF (one still to seal, one needing none) and one not yet converted.
                string db = Path.Combine(dir, "p.etbp");
                var pdb = new DB(db, "", ProviderType.Sqlite);
                pdb.ExecuteNonQuery("create table TBFileForm (FileName varchar(200), FileCatalog varchar(50), DisplayType int, IsNeedQianZhang int, FileLX int)");
                pdb.ExecuteNonQuery("create table TBFiles (FileName varchar(200), RealName varchar(200), FileCatalog varchar(50), FileType int, SignatureType varchar(20), isPDFMarked int, IsQianZhang int, FirstPDFFile varchar(200))");
                // Only 投标函 both needs a seal and is marked, so it is the only file expected in the
                // catalog.
                foreach (var f in new[] { new { Name = "投标函", Cat = "1", Need = 1, Marked = 1 }, new { Name = "授权书", Cat = "2", Need = 0, Marked = 1 }, new { Name = "报价表", Cat = "3", Need = 1, Marked = 0 } })
                {
                    pdb.ExecuteNonQuery("insert into TBFileForm values (@Name, @Cat, 0, @Need, 1)", f);
                    pdb.ExecuteNonQuery("insert into TBFiles values (@Name, @Name, @Cat, 0, '', @Marked, 0, '')", f);
                }
                pdb.CloseConn();
                pfi.ProjectFile = db;
                pfi.CurrentProject = new ProjectInfor { CreateGuid = Guid.NewGuid().ToString("N"), UseZBTempCode = "T01" };
                // The converted PDF for catalog "1"; its content is checked through parts[0].
                string saved = Environments.TemplateSavaPath + "1\\投标函.pdf";
                Directory.CreateDirectory(Path.GetDirectoryName(saved));
                File.WriteAllText(saved, "%PDF-1.4 letter");
                Directory.CreateDirectory(Environments.TemplateTmpPath);

                settings.PdfOpenType = settings.OrgPdfOpenType = "38";
                basic.PdfDisplayCode = "display-code";
                // With base width 100, the 200-wide seal comes back 100 wide and the 80-wide seal
                // stays 80 (checked below).
                settings.SignImgageResizeBaseWidth = "100";
                string seals = new JArray(
                    new JObject { ["index"] = "7", ["sealtype"] = "1", ["sealimg"] = Seal(200) },
                    new JObject { ["index"] = "8", ["sealtype"] = "2", ["sealimg"] = Seal(80) }).ToString();
                var device = new SealDevice(ctx.CAContext.CAType, seals);
                ctx.CAContext.cbase = device;
                ctx.CAContext.IsCAInit = 0;

                var service = new PopplerSignService();
                // No viewer is installed, so the launch throws; the files written before it are
                // checked below.
                Assert.ThrowsAny<Exception>(() => service.loadPopplerPdfViewer(CAModeSelected.CA_GoSoft, ctx, null));

                Assert.Equal("display-code", JObject.Parse(device.Ext)["LicenseKey"]);
                // Six ';'-separated fields: PDF path, title, two flags, base64 catalog JSON and
                // base64 seal JSON.
                string[] parts = File.ReadAllText(argsFile).Split(';');
                Assert.Equal(6, parts.Length);
                Assert.Equal(new[] { "智能签章", "on", "pt" }, new[] { parts[1], parts[2], parts[3] });
                Assert.Equal("%PDF-1.4 letter", File.ReadAllText(parts[0]));

                var catalog = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(parts[4])));
                Assert.Equal("目录", catalog["name"]);
                Assert.Null(catalog["url"]);
                // 授权书 needs no seal and 报价表 is not marked, so the catalog has one child.
                var child = Assert.Single(catalog["children"]);
                Assert.Equal("投标函", child["name"]);
                Assert.Equal(parts[0], child["url"]);
                Assert.Equal("0", child["signstatus"]);

                var sealList = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(parts[5])))["sealinfo"];
                // faren comes first although the device returned danwei first: sealtype 1 (index
                // 7) is danwei, sealtype 2 (index 8) is faren.
                Assert.Equal(new[] { "faren", "danwei" }, new[] { (string)sealList[0]["sealtype"], (string)sealList[1]["sealtype"] });
                Assert.Equal(80, Width((string)sealList[0]["sealimg"]));
                Assert.Equal(100, Width((string)sealList[1]["sealimg"]));
                Assert.Equal("7", service.danweiindex);
                Assert.Equal("8", service.farenindex);
                Assert.True(service.LocationStep);
            }
            finally
            {
                // The paths are the program's own strings ('\\' is a plain character here unless MONO_IOMAP maps it).
                if (pfi.CurrentProject != oldProject && Directory.Exists(Environments.TemplatePath)) Directory.Delete(Environments.TemplatePath, true);
                if (Directory.Exists(pkgDir)) Directory.Delete(pkgDir, true);
                else if (Directory.Exists(argsDir)) Directory.Delete(argsDir, true);
                pfi.ProjectFile = oldFile;
                pfi.CurrentProject = oldProject;
                settings.PdfOpenType = oldPdfOpen; settings.OrgPdfOpenType = oldOrg; basic.PdfDisplayCode = oldCode; settings.SignImgageResizeBaseWidth = oldWidth;
                ctx.CAContext.cbase = null;
                ctx.CAContext.IsCAInit = 0;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LoadPopplerPdfViewer_WithoutSeals_ShowsMessageAndWritesNothing()
        {
            var ctx = TBContext.Instance;
            var msg = new RecordingMsgBox();
            // An empty seal string gives the service no seals.
            ctx.CAContext.cbase = new SealDevice(ctx.CAContext.CAType, "");
            ctx.CAContext.IsCAInit = 0;
            try
            {
                // Both calls return false without launching; the messages are recorded in call
                // order.
                Assert.False(new PopplerSignService().loadPopplerPdfViewer(CAModeSelected.CA_GoSoft, ctx, msg));
                Assert.False(new PopplerSignService().loadPopplerPdfViewer(CAModeSelected.None, ctx, msg));
                Assert.Equal(new[] { "info:未获取签章信息！", "info:请先选择证书认证方式！" }, msg.Shown);
            }
            finally
            {
                ctx.CAContext.cbase = null;
                ctx.CAContext.IsCAInit = 0;
            }
        }

        /// <summary>
        /// Sends one job path and reads one answer line; it tries up to three times, and a third
        /// IOException reaches the caller.
        /// </summary>
        static string Ask(string jobFile)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (var client = new NamedPipeClientStream(".", "SigntureServicePipe"))
                    {
                        client.Connect(10000);
                        var writer = new StreamWriter(client);
                        writer.WriteLine(jobFile);
                        writer.Flush();
                        // ReadLine gives null when the service closes the pipe without answering.
                        return new StreamReader(client).ReadLine();
                    }
                }
                // Under Mono a pipe's listening socket closes just after the answer: a client that reaches it then is
                // reset before the service reads it, and asks again.
                catch (IOException) when (attempt < 3)
                {
                }
            }
        }

        [Fact]
        public void SignaturePipe_SignsEachMatchingSealBetweenOpenAndClose_AndServesOnAfterAMissingJob()
        {
            // WPF allows one Application per AppDomain, so an existing one is reused.
            if (System.Windows.Application.Current == null) new System.Windows.Application();
            var events = new EventAggregator();
            var published = new List<string>();
            events.GetEvent<OpenFileInfoEvent>().Subscribe(a => published.Add("open " + a.OpenFilePath + "|" + a.CloseFilePath));
            events.GetEvent<SignByPosWithPWDEvent>().Subscribe(a => published.Add($"sign {a.signatureIndex} p{a.NowPDFPage} {a.realX},{a.realY} {a.CAPwd} {a.NowPDFPath}"));
            string job = Path.Combine(Path.GetTempPath(), "sign-job-" + Guid.NewGuid().ToString("N") + ".json");
            // Only positions whose signimg matches danweisign or farensign are signed, so
            // other-seal is skipped; pages are published one lower, e.g. page 2 becomes p1 and
            // page 5 becomes p4.
            File.WriteAllText(job, new JObject
            {
                ["pdfPath"] = "/tmp/bid.pdf", ["CAPwd"] = "111111", ["TotalSignNum"] = "2",
                ["danweisign"] = "unit-seal", ["danweiindex"] = "7", ["farensign"] = "person-seal", ["farenindex"] = "8",
                ["positions"] = new JArray(
                    new JObject { ["page"] = 2, ["x"] = 10.5, ["y"] = 20, ["signimg"] = "unit-seal" },
                    new JObject { ["page"] = 1, ["x"] = 3, ["y"] = 4, ["signimg"] = "other-seal" },
                    new JObject { ["page"] = 5, ["x"] = 30, ["y"] = 40, ["signimg"] = "person-seal" })
            }.ToString());
            try
            {
                // The service serves one client after another.
                var server = Task.Run(() => new MainWindowViewModel(events, TBContext.Instance, null, null, null));
                Assert.Equal("signover", Ask(job));
                // The PDF is opened with no close path, each matching seal is signed, then the
                // close comes through as "1".
                Assert.Equal(new[] { "open /tmp/bid.pdf|", "sign 7 p1 10.5,20 111111 /tmp/bid.pdf", "sign 8 p4 30,40 111111 /tmp/bid.pdf", "open |1" }, published);

                // A job file that is not there gets no answer and no events, and the next job is served.
                Assert.Null(Ask(Path.Combine(Path.GetTempPath(), "sign-missing-" + Guid.NewGuid().ToString("N") + ".json")));
                Assert.True(server.Wait(10000));
                // The missing job added no events.
                Assert.Equal(4, published.Count);
                Assert.Equal("signover", Ask(job));
                // The same job again adds the same four events.
                Assert.Equal(8, published.Count);
            }
            finally
            {
                File.Delete(job);
            }
        }
    }
}
