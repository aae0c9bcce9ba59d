using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Bizlogic.global;
using RenmeTra.Login.Service.Login;
using RenmeTra.SmartFormatting.Core.Models;
using RenmeTra.SmartFormatting.Core.Service;
using RenmeTra.SmartFormatting.Core.Services;
using Tests.Login;
using Xunit;

namespace Tests.SmartFormatting
{
    public class SmartFormattingTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the startup path is set before every test.
        /// </summary>
        public SmartFormattingTests()
        {
            // A program's base directory ends with a separator (014 joins "{StartupPath}global\\..."); the test host's does not.
            typeof(Environments).GetField("_startupPath", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
        }

        static AnBiaoFormatModel Format(params string[] codes)
        {
            // The codes are used as given, with no case change, e.g. "bg13" stays lower case.
            var site = new Site { sitename = "", nodes = codes.Select(c => new Node { NodeCode = c, NodeName = "name-" + c, NodeValue = "单选框" }).ToList() };
            var model = new AnBiaoFormatModel { anbiaoformat = new anbiaoformat() };
            model.anbiaoformat.sites.Add(site);
            return model;
        }

        [Fact]
        public void ConflictCheck_FindsConflictingPair_AndPassesConsistentSet()
        {
            // In "BG13,BG50;ZH10" the codes before ';' conflict with ZH10; the second rule has no
            // ';'.
            var rules = new List<ConflictItem> { new ConflictItem { Conflict = "BG13,BG50;ZH10" }, new ConflictItem { Conflict = "ZN02,ZN08" } };
            var service = new ConflictCheckService();

            // Lower-case "bg13" still matches BG13 and is reported in the rule's case; ZH11 is in
            // no rule.
            var found = service.CheckConflicts(Format("bg13", "ZH11", "ZH10"), rules);
            Assert.Single(found);
            Assert.Equal("BG13", found[0].LeftCode);
            Assert.Equal(new[] { "ZH10" }, found[0].ExistingRightCodes);

            // BG13 without ZH10 and ZN08 without ZN02 give no conflict.
            Assert.Empty(service.CheckConflicts(Format("BG13", "ZN08", "ZH11"), rules));
        }

        /// <summary>
        /// Menu(false) is the built-in menu with nothing chosen; Menu(true) fills NodeInfo in each
        /// point type's own format, and the round trip has to return those strings unchanged.
        /// </summary>
        static List<CheckMenu1> Menu(bool chosen)
        {
            string units = "[{\"codeText\":\"万元\",\"codeValue\":\"1\"},{\"codeText\":\"元\",\"codeValue\":\"2\"}]";
            return new List<CheckMenu1>
            {
                new CheckMenu1 { 目录名 = "排版", 二级目录 = new List<CheckMenu2>
                {
                    new CheckMenu2 { 目录名 = "正文", 检测点 = new List<CheckPoint>
                    {
                        new CheckPoint { NodeCode = "ZH11", NodeName = "页码连续", Type = "文本框", NodeInfo = chosen ? "激活" : "" },
                        new CheckPoint { NodeCode = "ZN20", NodeName = "字号", Type = "单选框", IsRenGong = "yes",
                            NodeValue = "[{\"codeText\":\"五号\",\"codeValue\":\"1\"},{\"codeText\":\"小四\",\"codeValue\":\"2\"}]", NodeInfo = chosen ? "2;小四;" : "" },
                    } },
                    new CheckMenu2 { 目录名 = "报价", 检测点 = new List<CheckPoint>
                    {
                        new CheckPoint { NodeCode = "ZH12", NodeName = "利润率", Type = "text&pullcombox", NodeUnit = "[{\"codeText\":\"%\",\"codeValue\":\"1\"}]", NodeInfo = chosen ? "5;" : "" },
                        new CheckPoint { NodeCode = "ZN26", NodeName = "金额", Type = "text&combox", NodeUnit = units, NodeInfo = chosen ? "12;0;万元;" : "" },
                    } },
                } },
            };
        }

        [Fact]
        public void Menu_ToFormatFile_AndBack_GivesSameCheckPoints()
        {
            // The built-in menu is read from StartupPath\Conf\CheckPoints.json; it is written here
            // and deleted afterwards.
            string conf = Path.Combine(Environments.StartupPath, "Conf");
            string menuFile = Path.Combine(conf, "CheckPoints.json");
            string formatFile = Path.Combine(Path.GetTempPath(), "sf-" + Guid.NewGuid().ToString("N") + ".json");
            Directory.CreateDirectory(conf);
            File.WriteAllText(menuFile, JsonConvert.SerializeObject(Menu(false))); // the built-in menu, nothing chosen
            try
            {
                var json = new JsonToCheckInfo();
                string format = JsonConvert.SerializeObject(json.OptimizeJsonToAnBiaoFormat(Menu(true)));
                File.WriteAllText(formatFile, format);
                // ZBJsontoZDY rewrites formatFile in place, encrypted, so it is read back through
                // ABDecryptStr.
                json.ZBJsontoZDY(null, new SharedImplementationInfo(), formatFile);

                var back = JsonConvert.DeserializeObject<List<CheckMenu1>>(new EncryptService().ABDecryptStr(File.ReadAllText(formatFile)));
                // Points are compared by sub-catalog, code and NodeInfo, in order.
                Func<List<CheckMenu1>, string[]> points = m => m.SelectMany(a => a.二级目录).SelectMany(b => b.检测点.Select(p => b.目录名 + "|" + p.NodeCode + "|" + p.NodeInfo)).ToArray();
                Assert.Equal(points(Menu(true)), points(back));

                // The settings file it wrote is read back (3DES, CommonFuncs.DESKey) into the same format file.
                json.GetStandardsJson(new SharedImplementationInfo { iniPath = formatFile }, false, "", formatFile + ".again");
                Assert.Equal(format, File.ReadAllText(formatFile + ".again"));
            }
            finally
            {
                File.Delete(menuFile);
                File.Delete(formatFile);
                File.Delete(formatFile + ".again");
            }
        }

        [Fact]
        public void ExportExcel_WritesResultRowsAsCsv_WithBackup()
        {
            // The review's result database, where the review's export (DoCheck, "标准格式审查") reads it.
            string global = Environments.TemplateSavaPath + "global", db = global + @"\AcurateBid.db";
            string xlsx = Path.Combine(Path.GetTempPath(), "sf-" + Guid.NewGuid().ToString("N") + ".xlsx"), csv = Path.ChangeExtension(xlsx, ".csv");
            // The backup drops ".csv" and adds "_backup.csv", e.g. sf-x.csv becomes
            // sf-x_backup.csv.
            string backup = csv.Substring(0, csv.Length - 4) + "_backup.csv";
            Directory.CreateDirectory(global);
            try
            {
                using (var conn = new SQLiteConnection("Data Source=" + db))
                {
                    conn.Open();
                    var cmd = conn.CreateCommand();
                    // Row u2's md5 matches no category, so it is left out; ZH has no checkpoint,
                    // so its requirement is empty. The source columns come from cp_end, cp_start
                    // and page: u1's 1, 5, 2 gives "1,5,2".
                    cmd.CommandText = @"create table p_assess_category (code, itemName, md5, type);
                        create table p_assess_checkpoint (cpReq, md5, cpkey);
                        create table checkpoint_results_new (doc_name, err_msg, section, page, cp_start, cp_end, cp_type, checkResultStatus, cp_md5, checkKeyname, checkpoint_uuid);
                        insert into p_assess_category values ('YB', '页边距', 'm1', 'cp'), ('ZH', '字号', 'm2', 'cp');
                        insert into p_assess_checkpoint values ('上下2.5厘米', 'm1', 'k1');
                        insert into checkpoint_results_new values ('报价表', '小四', 1, '3', '7', '2', 'ZN20', 0, 'm2', 'k2', 'u3'),
                            ('投标函', '上边距 3,0 厘米', 1, '2', '5', '1', 'ZN01', 0, 'm1', 'k1', 'u1'),
                            ('投标函', '无检查项', 1, '1', '1', '1', 'ZN99', 0, 'none', 'k9', 'u2');";
                    cmd.ExecuteNonQuery();
                }

                // Though asked for .xlsx, the export writes a CSV beside it and a backup, and no
                // xlsx.
                new ExportService().ExportExcel(xlsx, "标准格式审查");

                var rows = new[]
                {
                    "序号,检查项,要求,摘要,详情,文档,源文档,源段落,源页码",
                    "1,页边距,上下2.5厘米,\"上边距 3,0 厘米\",\"上边距 3,0 厘米\",投标函,1,5,2",
                    "2,字号,,小四,小四,报价表,2,7,3",
                };
                Assert.False(File.Exists(xlsx));
                Assert.Equal(rows, File.ReadAllLines(csv));
                Assert.Equal(rows, File.ReadAllLines(backup));
            }
            finally
            {
                // Pooled connections keep the database file open; clearing them lets the directory
                // be deleted.
                SQLiteConnection.ClearAllPools();
                Directory.Delete(global, true);
                File.Delete(csv);
                File.Delete(backup);
            }
        }
    }

    [Collection("Login")]
    public class SmartFormattingReviewTests
    {
        /// <summary>
        /// Taking the fixture makes xUnit start the collection's platform before this test.
        /// </summary>
        public SmartFormattingReviewTests(PlatformFixture f) { }

        [Fact]
        public async Task Review_IsRefused_WhenPlatformSaysUnpaid()
        {
            var auth = AuthenticationItem.Instance;
            auth.UserGuid = "user-format-review"; auth.ApplicationGuid = "app-1"; auth.FunctionGuid = "func-1"; auth.IsVip = "1"; auth.IsBeta = "0";
            var msg = new RecordingMsgBox();

            // The platform refuses this user, so DoCheck returns false after exactly one info
            // message.
            bool ok = await new ProcessService().DoCheck(new ExportService(), new CheckTechBS(), null, new SharedImplementationInfo(), msg, new CtrLoginBase(), null, null);

            Assert.False(ok);
            Assert.Equal(new[] { "info:您无使用权限，此次标准格式审查操作失败，如有疑问请联系技术服务人员进行操作！" }, msg.Shown);
        }
    }
}
