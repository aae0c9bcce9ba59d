using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Alvorio.Data;
using AlvorioCtlDSkin.Controls;
using AlvorioTBTool;
using AlvorioWinLib.Common;
using LorroLin;
using Newtonsoft.Json.Linq;
using RenmeTra.Bizlogic.global;
using Xunit;

namespace Tests.LorroLin
{
    /// <summary>
    /// 002's member-info dialog opened by the example program (LorroLinExample) on a project made here,
    /// against the platform stand-in's member web service. Runs under Mono + Xvfb (DISPLAY).
    /// </summary>
    [Collection("Bizlogic")] // shares TBContext.Instance with the Bizlogic tests
    public class MemberInfoDialogTests : IDisposable
    {
        const string Company = "测试建设有限公司";
        readonly string dir = Path.Combine(Path.GetTempPath(), "lorrolin-" + Guid.NewGuid().ToString("N"));
        readonly string project;
        readonly PlatformServer.Server server;
        readonly List<string> messages = new List<string>();
        readonly Dictionary<string, string> savedSettings = new Dictionary<string, string>();
        readonly RenmeTra.Bizlogic.Core.Contracts.IProjectFileInfo savedProject = TBContext.Instance.ProjectFileInfo;
        static readonly System.Reflection.FieldInfo ContextBasicDB = typeof(TBContext).GetField("m_BasicDB", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        readonly object savedBasicDB = ContextBasicDB.GetValue(TBContext.Instance);
        static readonly System.Reflection.FieldInfo BasicInstance = typeof(BasicDB).GetField("m_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        readonly object savedBasicInstance = BasicInstance.GetValue(null);
        readonly bool createdBasicDB;

        public MemberInfoDialogTests()
        {
            Directory.CreateDirectory(dir);
            int port = FreePort.Next();
            server = new PlatformServer.Server(port, new PlatformServer.ServerOptions { LifetimeSeconds = 120 }).Start();
            server.State.Bag["memberfile"] = Path.Combine(dir, "members.json");

            // The tool's settings (base database, Frame_Config, values encoded with their own name).
            string serviceUrl = server.BaseUrl + "member/jtbWebService.asmx";
            var settings = new Dictionary<string, string>
            {
                { "WebServiceIP", serviceUrl }, { "ShowZhiLiaoIP", serviceUrl }, { "IsNeedCADogNum", "1" },
                { "TBFileUploadIP", server.BaseUrl + "upload" }, { "BlockChainIP", "" }, { "GetAllQyFunName", "" },
            };
            createdBasicDB = !File.Exists(Environments.BasicDBPath);
            Directory.CreateDirectory(Path.GetDirectoryName(Environments.BasicDBPath));
            var basic = new DB(Environments.BasicDBPath, "", ProviderType.Sqlite);
            basic.ExecuteNonQuery("create table if not exists Frame_Config(ConfigName TEXT, ConfigValue TEXT)");
            foreach (var s in settings)
            {
                var old = basic.ExecuteDataView("select ConfigValue from Frame_Config where ConfigName=@name", new { name = s.Key });
                savedSettings[s.Key] = old.Count > 0 ? old[0][0] as string : null;
                basic.ExecuteNonQuery("delete from Frame_Config where ConfigName=@name", new { name = s.Key });
                basic.ExecuteNonQuery("insert into Frame_Config(ConfigName, ConfigValue) values(@name, @value)", new { name = s.Key, value = new CryptData().EnCode(s.Value, s.Key) });
            }
            basic.CloseConn();
            TBContext.Instance.BasicDB = BasicDB.CreateNewInstance();

            project = Path.Combine(dir, "Project.db3");
            var db = new DB(project, "", ProviderType.Sqlite);
            const string kehu = "HuiYuanDanWeiGuid,HuiYuanDanWeiMingCheng,ShangJiaYuanTableName,ShangJiaYuanTableBH,ZunShouZheGuiDingGuid,ZiYongDiMianJiGuDingZiChan,XinZengTuDiMianJiGuDingZiChan,SfWeiShiWuDanWeiCanBaiJiaoFuYangLao,IsChoose,XiangZiSheBeiShangJiaYuanTableName,XiangZiSheBeiShangJiaYuanTableBH";
            string Text(string names) => string.Join(", ", names.Split(',').Select(n => n + " TEXT"));
            const string cols = "SEARCHGUID TEXT, CHAIXIE_GUID TEXT, V_DWNAME TEXT, XINYONGJIBIE TEXT, XINYONGBAOGAOJIGOU TEXT, BAOGAOYINHEBIERIQI TEXT, XINYONGZHUANGKUANGLEIXING TEXT, XINYONGBAOGAORIQI TEXT, HYDWXXB_GUID TEXT, HYDWXXB_NAME TEXT, ERRORNO INTEGER, ACTIVE INTEGER, V_YEAR TEXT, V_MON TEXT";
            foreach (string sql in new[]
            {
                "create table ProjectInfor(ID INTEGER, GCMC TEXT, DanWeType TEXT, DanWeiType_CN TEXT, UseZBFileGuid TEXT, FetchHuiYuanInfoDate TEXT)",
                "insert into ProjectInfor(ID, GCMC) values(1, '示例工程')",
                "create table T_TBSJB(ID INTEGER)",
                "create table Clt_Project(UseLoginID TEXT, DownLoadDataTime TEXT)",
                "insert into Clt_Project(UseLoginID) values('')",
                "create table Clt_ProjectFile(SectionGuid TEXT, FileID TEXT, UploadFlag INTEGER, FileState INTEGER)",
                "create table Fs_File(FileGuid TEXT, FileSate INTEGER)",
                "create table G_SYS_QY_YY_CWXXB_CWBB(" + cols + ")",
                "create table G_SYS_QY_YY_XYXXB_XYBB(" + cols + ", BAOGAOYINHEBIEXINGSHI TEXT)",
                "create table G_SYS_QY_YY_SSXXB_SSXYBB(" + cols + ", ANJIANMINGCHEN TEXT, ANJIANBIANHAO TEXT, ANJIANBAOGAORIQI TEXT, PINGGUYIJIA TEXT)",
                "create table KuHu(MingCheng TEXT, weiyibianma TEXT)",
                "create table KeHu_ZJSXX(" + Text(kehu + ",NiBaoGaoNianFenJingBi,ZongZiChanZhiBiao,QuanBuJingZiChanZhiBiao,YingYeShouRuZhiBiao,JingLiRunZhiBiao,QuanBuJingZiChanShouYiLv,PaiBuLajiShuiLiangQingKuang") + ")",
                "create table TB_SCXM_QYZXY(" + Text("QYGUID,DWGUID,DANWEIGUID,ZHZZBMGUID,LXS,ZXYDJCODE,ZXYINFOGUID_COUNT,ZXYXG_COUNT,ZXYXGJZSJ,RATE,RATE_CN,LXR,LXRPHONE,JSGCLB,JSGCLB_CN,SJDWMC,SJDWSYS,SGDWDM,SGDWMC,SGDWSYS,SGDWCH,SGDWCH_CN,JLDWDM,JLDWMC,JLDWSYS,JLDWZZ,JLDWCH,JLDWCH_CN,SGDWBAH,SGDWBAH_CN,SGSGXKZBAH,SGSGXKZBAH_CN,PD,PD_CN,CREATEUSER,CREATETIME,CX,UPDATEUSER,UPDATETIME,BZ,ISDELETE,GXSJ,[SELECT],PJ_ISCOINCIDE,SJDWDM") + ")",
                "create table TB_SCXM_QYXY(" + Text("QYGUID,DWGUID,xmjsgcgwmc,quguid,quguid_cn,quname,xqguid_cn,xqmc,xqyz") + ")",
                "create table tb_saveproject(danweiguid TEXT, MYCREATEDATATYPE INTEGER)",
            })
            {
                db.ExecuteNonQuery(sql);
            }
            db.CloseConn();
        }

        // The member data of unit type 1: the credit part (财务/信用/诉讼) of the member service's answer.
        const string MemberXml = "<info><Root><Item><AAB004>" + Company + "</AAB004><AAB001>QY001</AAB001></Item></Root><dzzzinfo>"
            + "<caiWuXx XINYONGJIBIE=\"AAA\" XINYONGBAOGAOJIGOU=\"评级中心\"><report><baoGaoYinHeBieRiQi>2025-06-30</baoGaoYinHeBieRiQi><HYDWXXB_NAME>年度财务报告</HYDWXXB_NAME>"
            + "<listChart XINYONGJIBIE=\"AA\" XINYONGBAOGAOJIGOU=\"评级中心\"><year nianfen=\"2024\" V_MON=\"12\"/></listChart></report></caiWuXx>"
            + "<xinYongXx><gongShangXyBaogao><baoGaoRiQi>2025-05-01</baoGaoRiQi><baoGaoBianHao>XY-1</baoGaoBianHao></gongShangXyBaogao></xinYongXx>"
            + "<susongXx XINYONGJIBIE=\"A\" XINYONGBAOGAOJIGOU=\"法院\"><case><anjianmingchen>合同纠纷</anjianmingchen></case></susongXx>"
            + "</dzzzinfo></info>";

        /// <summary>
        /// Serves memberXml as the member data of unit type 1, opens the dialog on the project, confirms the
        /// first unit type and waits for the import's message. Returns the unit types the dialog listed.
        /// </summary>
        List<string> Import(string memberXml, out int exit)
        {
            File.WriteAllText((string)server.State.Bag["memberfile"], new JObject
            {
                ["members"] = new JArray(new JObject
                {
                    ["loginid"] = "QY001",
                    ["danweitype"] = "1|施工单位;2|监理单位",
                    ["infos"] = new JObject { ["1"] = memberXml },
                }),
            }.ToString());
            messages.Clear();
            List<string> tiles = null;
            exit = RunOnSta(() =>
            {
                var timer = Drive(form =>
                {
                    if (form is GetHuiYuanInfo dialog && tiles == null && dialog.panUserList.Controls.Count > 0)
                    {
                        tiles = dialog.panUserList.Controls.OfType<OneHyControl>().Select(t => t.hyName).ToList();
                        ((Button)dialog.Controls.Find("btnOk", true)[0]).PerformClick();
                    }
                }, "QY001");
                int code = LorroLinExample.Program.Main(new[] { project });
                Pump(() => messages.Count > 0, 30000);
                timer.Dispose();
                return code;
            });
            return tiles;
        }

        [Fact]
        public void Ok_lists_the_unit_types_and_imports_the_member_data_into_the_project()
        {
            List<string> tiles = Import(MemberXml, out int exit);

            Assert.Equal(0, exit);
            Assert.Equal(new[] { "施工单位", "监理单位" }, tiles);
            Assert.Equal(new[] { "单位信息获取完成！" }, messages);
            var db = new DB(project, "", ProviderType.Sqlite);
            try
            {
                Assert.Equal("1", db.ExecuteToString("select UseLoginID from Clt_Project"));
                Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), db.ExecuteToString("select DownLoadDataTime from Clt_Project"));
                string key = Company + "★1";
                // report, its chart, the chart's year: three levels
                Assert.Equal(new long[] { 0, 1, 2 }, db.ExecuteDataView("select ERRORNO from G_SYS_QY_YY_CWXXB_CWBB where CHAIXIE_GUID=@key order by ERRORNO", new { key })
                    .Cast<DataRowView>().Select(r => Convert.ToInt64(r[0])).ToArray());
                Assert.Equal("XY-1", db.ExecuteToString("select BAOGAOYINHEBIEXINGSHI from G_SYS_QY_YY_XYXXB_XYBB where CHAIXIE_GUID=@key", new { key }));
                Assert.Equal("合同纠纷", db.ExecuteToString("select BAOGAOYINHEBIERIQI from G_SYS_QY_YY_SSXXB_SSXYBB where CHAIXIE_GUID=@key", new { key }));
            }
            finally
            {
                db.CloseConn();
            }
        }

        [Fact]
        public void A_reimport_replaces_the_companys_rows_and_a_failed_one_keeps_them()
        {
            string key = Company + "★1";
            string root = "<Root><Item><AAB004>" + Company + "</AAB004><AAB001>QY001</AAB001></Item></Root>";
            var db = new DB(project, "", ProviderType.Sqlite);
            try
            {
                // The financial section lacks its XINYONGJIBIE: the import fails and the earlier report stays.
                db.ExecuteNonQuery("insert into G_SYS_QY_YY_CWXXB_CWBB(CHAIXIE_GUID, HYDWXXB_NAME) values(@key, '旧报告')", new { key });
                Import("<info>" + root + "<dzzzinfo><caiWuXx XINYONGBAOGAOJIGOU=\"评级中心\"><report/></caiWuXx></dzzzinfo></info>", out _);
                Assert.Equal(new[] { "单位信息下载失败！" }, messages);
                Assert.Equal("旧报告", db.ExecuteToString("select group_concat(HYDWXXB_NAME) from G_SYS_QY_YY_CWXXB_CWBB where CHAIXIE_GUID=@key", new { key }));

                // The indicator table (QYXXK) imported twice: the second import replaces the first. (The
                // performance part read from the same table next needs tables this project lacks, so each
                // import then reports a failure; the indicator rows are written before it.)
                string indicators = "<DataSet>" + root + "<NewTable TableName=\"QYXXK\" ShangJiaYuanTableName=\"QYXXK\" ShangJiaYuanTableBH=\"1\"><Row><QYGUID>Q1</QYGUID><NBXXK_NIANDU>2024</NBXXK_NIANDU></Row></NewTable></DataSet>";
                Import(indicators, out _);
                Import(indicators, out _);
                Assert.Equal("2024", db.ExecuteToString("select group_concat(NiBaoGaoNianFenJingBi) from KeHu_ZJSXX where HuiYuanDanWeiGuid=@key", new { key }));

                // Serious-credit rows go back into the table they were cleared from; data type 1 of the saved
                // project marks only this company's credit rows.
                db.ExecuteNonQuery("insert into TB_SCXM_QYZXY(QYGUID, DANWEIGUID, LXS) values(@key, @name, '旧')", new { key, name = Company });
                db.ExecuteNonQuery("insert into TB_SCXM_QYXY(QYGUID, quname) values('别家★1', '杭州')");
                db.ExecuteNonQuery("insert into tb_saveproject(danweiguid, MYCREATEDATATYPE) values(@name, 1)", new { name = Company });
                Import("<查询结果>" + root + "<企业和项目重信用信息 LXS=\"2\" ZXYDJCODE=\"B\"><企业><DWGUID>D1</DWGUID><PJGCLB>房建</PJGCLB></企业></企业和项目重信用信息></查询结果>", out _);
                Assert.Equal(new[] { "单位信息获取完成！" }, messages);
                Assert.Equal("2", db.ExecuteToString("select group_concat(LXS) from TB_SCXM_QYZXY where QYGUID=@key", new { key }));
                Assert.Equal("杭州", db.ExecuteToString("select quname from TB_SCXM_QYXY"));
            }
            finally
            {
                db.CloseConn();
            }
        }

        [Theory]
        [InlineData("", 1, "企业编码不能为空.")] // refused before the dialog opens
        [InlineData("QY404", 0, "打开提示\r\n提示信息：企业账号不存在")] // the service knows no such company: the dialog tells and closes
        public void A_company_code_the_dialog_cannot_use_ends_in_its_message(string companyCode, int expectedExit, string expectedMessage)
        {
            int exit = RunOnSta(() =>
            {
                var timer = Drive(form => { }, companyCode);
                int code = LorroLinExample.Program.Main(new[] { project });
                timer.Dispose();
                return code;
            });

            Assert.Equal(expectedExit, exit);
            Assert.Equal(new[] { expectedMessage }, messages);
        }

        /// <summary>
        /// Answers the dialogs every 100 ms on the calling (UI) thread: types the company code into
        /// InputHYLoginID and confirms it, notes and closes every MsgBox (also those of the import's
        /// worker thread), and hands every other open form to act.
        /// </summary>
        System.Windows.Forms.Timer Drive(Action<Form> act, string companyCode)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is InputHYLoginID input && input.Visible)
                    {
                        input.LoginID = companyCode;
                        input.btnOk.PerformClick();
                    }
                    else if ((form is MsgBoxForm || form is MsgTips) && form.Visible && form.Tag == null)
                    {
                        form.Tag = "seen";
                        lock (messages) messages.Add(form.Controls["lblMessage"].Text);
                        form.BeginInvoke(new Action(form.Close));
                    }
                    else if (form.Visible)
                    {
                        act(form);
                    }
                }
            };
            timer.Start();
            return timer;
        }

        static void Pump(Func<bool> done, int timeoutMs)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        static T RunOnSta<T>(Func<T> body)
        {
            T result = default;
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { result = body(); }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(90000), "the dialog did not finish in time");
            if (error != null) throw new Exception("UI thread failed", error);
            return result;
        }

        public void Dispose()
        {
            server.Dispose();
            TBContext.Instance.ProjectFileInfo = savedProject;
            ContextBasicDB.SetValue(TBContext.Instance, savedBasicDB);
            BasicInstance.SetValue(null, savedBasicInstance);
            TBContext.Instance.IsSelectedEntity = default;
            // The base database is shared with other tests: remove it if this test made it, else put its settings back.
            if (createdBasicDB)
            {
                File.Delete(Environments.BasicDBPath);
            }
            else
            {
                var basic = new DB(Environments.BasicDBPath, "", ProviderType.Sqlite);
                foreach (var s in savedSettings)
                {
                    basic.ExecuteNonQuery("delete from Frame_Config where ConfigName=@name", new { name = s.Key });
                    if (s.Value != null)
                        basic.ExecuteNonQuery("insert into Frame_Config(ConfigName, ConfigValue) values(@name, @value)", new { name = s.Key, value = s.Value });
                }
                basic.CloseConn();
            }
            try { Directory.Delete(dir, true); } catch { }
        }
    }
}
