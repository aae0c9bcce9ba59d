extern alias bcc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Alvorio.QB.QingBiaoModel;
using ICSharpCode.SharpZipLib.Zip;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.Data.Sqlite;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NPOI.XSSF.UserModel;
using Prism.Events;
using Prism.Ioc;
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Enums;
using RenmeTra.AccurateBid.Core.Extensions;
using RenmeTra.AccurateBid.Core.Helpers;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.global;
using RenmeTra.Modules.Core.Enums;
using RenmeTra.Modules.Core.Events;
using RenmeTra.Skin.Contracts;
using Xunit;

namespace Tests.AccurateBid
{
    /// <summary>
    /// A working folder, the container the program registers the check services in, and the basic settings
    /// read from the basic DB the program makes at first run. Runs alone: it swaps process-wide state.
    /// </summary>
    public sealed class AccurateBidFixture : IDisposable
    {
        static readonly FieldInfo BasicInstance = typeof(BasicDB).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static);
        readonly object _oldBasic = BasicInstance.GetValue(null);
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "accuratebid-" + Guid.NewGuid().ToString("N"));
        public readonly BasicDB Basic = BasicDB.CreateNewInstance();
        public readonly TBContext Context = new TBContext();
        public readonly IContainerExtension Container = new Prism.DryIoc.DryIocContainerExtension();

        public AccurateBidFixture()
        {
            Directory.CreateDirectory(Dir);
            BasicInstance.SetValue(null, Basic);
            Context.BasicDB = Basic;
            Container.RegisterInstance(typeof(TBContext), Context);
            Container.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
            Container.Register(typeof(IMsgBoxService), typeof(RenmeTra.Skin.Services.MsgBoxService));
            Container.AddAccurateBidCore();
        }

        /// <summary>A sealed bid file: header (bidder, section) and the zipped package (bill, file catalogue with its files).</summary>
        public string MakeBidFile(string tbdw, string biaoDuanNo, string catalogue = "")
        {
            var zip = new MemoryStream();
            using (var zs = new ZipOutputStream(zip))
            {
                foreach (var entry in new Dictionary<string, string>
                {
                    ["org.qd"] = "<QD/>",
                    ["tbobject.xml"] = "<TBObject><LimitPrice>1000</LimitPrice><TBTime>2026-12-01 09:00</TBTime>" + catalogue + "</TBObject>"
                })
                {
                    zs.PutNextEntry(new ZipEntry(entry.Key));
                    byte[] data = Encoding.UTF8.GetBytes(entry.Value);
                    zs.Write(data, 0, data.Length);
                }
            }
            string path = Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".ntf");
            File.WriteAllText(path, "<TBFile><TBDW>" + tbdw + "</TBDW><BiaoDuanNo>" + biaoDuanNo + "</BiaoDuanNo><BiaoDuanName>一标段</BiaoDuanName>"
                + "<TBGuid>tb-1</TBGuid><TBFileContent>" + Convert.ToBase64String(zip.ToArray()) + "</TBFileContent></TBFile>");
            return path;
        }

        public void Dispose()
        {
            // TBContext.Instance keeps the basic settings it first read (the file unpacker asks it for the area).
            var cached = typeof(TBContext).GetField("m_BasicDB", BindingFlags.NonPublic | BindingFlags.Instance);
            if (cached.GetValue(TBContext.Instance) == Basic)
                cached.SetValue(TBContext.Instance, null);
            BasicInstance.SetValue(null, _oldBasic);
            try { Directory.Delete(Dir, true); } catch { }
        }
    }

    [CollectionDefinition("AccurateBid", DisableParallelization = true)]
    public class AccurateBidCollection : ICollectionFixture<AccurateBidFixture> { }

    [Collection("AccurateBid")]
    public class AccurateBidTests
    {
        readonly AccurateBidFixture f;

        public AccurateBidTests(AccurateBidFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public async Task PrepareCheck_UnpacksBidFile_AndBuildsTitleTreeFromTenderReviewItems()
        {
            // The separated tender: its review method names two qualification items.
            string zbDir = Path.Combine(f.Dir, "zb") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(zbDir);
            File.WriteAllText(zbDir + "pbzb.xml", "<XiangMuInfo><BiaoShu><PFMethod><CBPS PSType=\"资格要求\">"
                + "<CBPSMX Xh=\"1\" PSYS=\"营业执照有效\"/><CBPSMX Xh=\"2\" PSYS=\"资质等级符合要求\"/></CBPS></PFMethod></BiaoShu></XiangMuInfo>");
            var service = f.Container.Resolve<ICheckBSServiceNew>();
            service.CheckInfo = new CheckParamModel { UnJmTbFilePath = f.MakeBidFile("甲建设有限公司", "BD-001"), ZBTempPath = zbDir };

            List<BSCheckFile> files = await service.CheckBSPrepare();

            Assert.Equal(new[] { BSCheckFile.TBFile, BSCheckFile.Qualification }, files.ToArray());
            Assert.Equal("甲建设有限公司", service.CheckInfo.TBDW);
            Assert.True(File.Exists(service.CheckInfo.TBXMLPath));
            var titles = service.GetCheckTitles(files);
            Assert.Equal(new[] { "Other", "Qualification" }, titles.Select(t => t.Tag));
            Assert.Contains(titles[0].CheckItemList, i => i.ItemTag == "CompanyCheck");
            Assert.Equal(new[] { "营业执照有效", "资质等级符合要求" }, titles[1].CheckItemList.Select(i => i.ItemName));
        }

        [Theory]
        [InlineData(120.0, 100.0, 0)]
        [InlineData(90.0, 100.0, 1)]
        public async Task ControlPriceCheck_RejectsUnitPriceAboveControlPrice(double bid, double control, int expected)
        {
            // Review database with one bill item priced by the bidder (BD001) and by the control price (BD003).
            string db = Path.Combine(f.Dir, Guid.NewGuid().ToString("N") + ".db");
            using (var conn = new SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = "create table QD_Data_Errors (ErrorCode TEXT, IsOK INTEGER);"
                    + "create table qd (DanWeiGuid TEXT, BiaoDuanGuid TEXT, Bh TEXT, Mc TEXT, Dj REAL);"
                    + "insert into qd values ('BD001', 'MASTER', '010101001', '平整场地', $bid), ('BD003', 'MASTER', '010101001', '平整场地', $control);";
                cmd.Parameters.AddWithValue("$bid", bid);
                cmd.Parameters.AddWithValue("$control", control);
                cmd.ExecuteNonQuery();
            }
            GlobalQingBiao.gSet.showDQCheckInfo = new List<QingBiao_Set_DQCheckInfoMx>
            {
                new QingBiao_Set_DQCheckInfoMx { Table = QB_Database_Constants.gbTable_JingJiCuoShi, Mc = "清单", IsVisibility = true, ItemFrom = "IntelligentBidCheck" }
            };
            GlobalQingBiao.gSql.newCheckSql.listNewCheckSqlBsjc = new List<QingBiao_Sql_BSJC>
            {
                new QingBiao_Sql_BSJC { Table = QB_Database_Constants.gbTable_JingJiCuoShi, XiaQu = "通用", Sql = "select * from qd" }
            };
            NewQingBiaoHelper.GetQingBiaoDate(DatabaseFactory.CreateDatabase("Data Source=" + db, "System.Data.SQLite"), "测试地区", true);
            var service = f.Container.Resolve<ICheckBSServiceNew>();
            service.CheckInfo = new CheckParamModel();

            Assert.True(await service.DoCheckBS("KZJ"));
            var result = await service.GetResult("KZJ");

            Assert.Equal(expected, result["CheckResult"]);
            Assert.Equal(1, result["NoPass"]);
        }

        [Fact]
        public async Task ChooseBidFile_WithCompanyNameLimit_RejectsAnotherCompanysFile()
        {
            var oldUser = AdvanceTBGlobalInfo.gUser;
            AdvanceTBGlobalInfo.gUser = new TBTool_User();
            f.Basic.EnableBSCheckCompanyNameLimit = true;
            try
            {
                var chooser = f.Container.Resolve<ICheckFileChooseService>();
                string bid = f.MakeBidFile("甲建设有限公司", "BD-001");

                AdvanceTBGlobalInfo.gUser.BQCompanyName = "乙建设有限公司";
                var (rejected, _) = await chooser.ParseAndCheckFileAsync(ModuleEnum.CommonFileType.BSFile, bid, new CheckParamModel());
                AdvanceTBGlobalInfo.gUser.BQCompanyName = "甲建设";
                var (accepted, _) = await chooser.ParseAndCheckFileAsync(ModuleEnum.CommonFileType.BSFile, bid, new CheckParamModel());

                Assert.Equal("密封文件的投标单位与本单位名称不一致。", rejected);
                Assert.Equal("", accepted);
            }
            finally
            {
                f.Basic.EnableBSCheckCompanyNameLimit = false;
                AdvanceTBGlobalInfo.gUser = oldUser;
            }
        }

        [Fact]
        public void ExportResults_WritesWorkbookWithSummaryAndDetailSheets()
        {
            GlobalQingBiao.InitQingBiao();
            GlobalQingBiao.gPro.IsNewQb = false;
            GlobalQingBiao.gDate.listQingDanAccordCheck.Add(new QingBiao_Date_QingDanAccordCheck
            {
                DanWeiGCNo = "DW01", QingDanNO = "010101001", QingDanName = "平整场地", ErrorType = "项目特征不一致", ErrorContent = "土壤类别：二类", RightContent = "土壤类别：三类"
            });
            string path = Path.Combine(f.Dir, "校审结果.xlsx");
            var list = new List<QingBiao_Set_DQCheckInfoMx> { new QingBiao_Set_DQCheckInfoMx { Table = "Alvorio_QB_QingDan_Diff", IsVisibility = true } };

            f.Container.Resolve<IImportExcel>().ImportAll(path, list, 1, new CheckParamModel());

            using (var stream = File.OpenRead(path))
            {
                var book = new XSSFWorkbook(stream);
                var summary = book.GetSheet("清标结果汇总");
                Assert.Equal("清单符合性检查", summary.GetRow(1).GetCell(0).StringCellValue);
                Assert.Equal("1", summary.GetRow(1).GetCell(1).StringCellValue);
                var detail = book.GetSheet("清单符合性检查");
                Assert.Equal("土壤类别：三类", detail.GetRow(1).GetCell(6).StringCellValue);
                Assert.NotNull(book.GetSheet("投标信息检查"));
            }

            // A detail sheet that fails (the new mode without its error list) is reported, and no workbook is written.
            var shown = new List<string>();
            f.Container.Resolve<IEventAggregator>().GetEvent<MessageSentEvent>().Subscribe(shown.Add);
            GlobalQingBiao.gPro.IsNewQb = true;
            string failed = Path.Combine(f.Dir, "校审结果-2.xlsx");
            f.Container.Resolve<IImportExcel>().ImportAll(failed, list, 1, new CheckParamModel());
            GlobalQingBiao.gPro.IsNewQb = false;
            Assert.False(File.Exists(failed));
            Assert.Equal(new[] { "生成Excel异常，请联系管理员" }, shown);
        }

        [Theory]
        [InlineData("signed", 1, "通过")]
        [InlineData("unsigned", 0, "文档签名检查不通过")]
        [InlineData("damaged", 0, "文档完整性检查通过签章检查不通过")]
        public async Task SealCheck_FailsABidWhoseLetterIsNotValidlySealed(string letter, int expected, string situation)
        {
            // The tender asks for a sealed 投标函 (catalogue 2); the bid carries it as a separate PDF.
            byte[] pdf = letter == "unsigned" ? LetterPdf() : SignedLetterPdf();
            if (letter == "damaged")
            {
                // One hex digit of the signature value (the end of the PKCS#7 blob, before the zero padding) is changed.
                string text = Encoding.ASCII.GetString(pdf);
                int start = text.IndexOf("/Contents <") + 11;
                int end = text.IndexOf('>', start);
                while (pdf[end - 1] == '0') end--;
                pdf[end - 8] = (byte)(pdf[end - 8] == '1' ? '2' : '1');
            }
            var chooser = f.Container.Resolve<ICheckFileChooseService>();
            var service = f.Container.Resolve<ICheckBSServiceNew>();
            var (zbMessage, checkInfo) = await chooser.ParseAndCheckFileAsync(ModuleEnum.CommonFileType.ZBFile, Tests.Bizlogic.ProjectFileTests.MakeTenderFile(f.Dir, "2"), new CheckParamModel());
            string bid = f.MakeBidFile("甲建设有限公司", "BD-01", "<TBFileTender><TBFileMx FILENAME=\"投标函\" FILECATALOG=\"2\" FILESONID=\"letter.pdf\" FileBase64=\"" + Convert.ToBase64String(pdf) + "\"/></TBFileTender>");
            var (tbMessage, _) = await chooser.ParseAndCheckFileAsync(ModuleEnum.CommonFileType.BSFile, bid, checkInfo);
            Assert.Equal("", zbMessage + tbMessage);
            // The area's settings: seal details shown, an unchecked or failed seal fails the bid.
            void Area(bool on) { foreach (var name in new[] { "ShowSignCheckDetail", "IsUseSignType" }) typeof(BasicDB).GetProperty(name).SetValue(f.Basic, on); }
            Area(true);
            try
            {
                checkInfo.UnJmTbFilePath = bid;
                service.CheckInfo = checkInfo;
                await service.CheckBSPrepare();
                Assert.True(await service.DoCheckBS("Other"));

                Assert.Equal(expected, (await service.GetResult("Other"))["PDFSign"]);
                var row = (await service.GetDetailData("Other"))["PDFSign"].DetailDataTable.Rows.Cast<System.Data.DataRow>().Single();
                Assert.Equal("投标函", row["ItemName"]);
                Assert.Equal(situation, row["SignSituation"]);
            }
            finally
            {
                Area(false);
            }
        }

        static byte[] LetterPdf()
        {
            var output = new MemoryStream();
            var doc = new Document();
            PdfWriter.GetInstance(doc, output);
            doc.Open();
            doc.Add(new Paragraph("Letter of bid"));
            doc.Close();
            return output.ToArray();
        }

        /// <summary>The letter signed with a new self-signed certificate.</summary>
        static byte[] SignedLetterPdf()
        {
            var generator = new bcc::Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            generator.Init(new bcc::Org.BouncyCastle.Crypto.KeyGenerationParameters(new bcc::Org.BouncyCastle.Security.SecureRandom(), 1024));
            var keys = generator.GenerateKeyPair();
            var name = new bcc::Org.BouncyCastle.Asn1.X509.X509Name("CN=Bidder");
            var certificate = new bcc::Org.BouncyCastle.X509.X509V3CertificateGenerator();
            certificate.SetSerialNumber(bcc::Org.BouncyCastle.Math.BigInteger.One);
            certificate.SetIssuerDN(name);
            certificate.SetSubjectDN(name);
            certificate.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certificate.SetNotAfter(DateTime.UtcNow.AddYears(1));
            certificate.SetPublicKey(keys.Public);
            var output = new MemoryStream();
            var stamper = PdfStamper.CreateSignature(new PdfReader(LetterPdf()), output, '\0');
            stamper.SignatureAppearance.SetCrypto(keys.Private,
                new[] { certificate.Generate(new bcc::Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", keys.Private)) }, null, PdfSignatureAppearance.WincerSigned);
            stamper.Close();
            return output.ToArray();
        }
    }
}
