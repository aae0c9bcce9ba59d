using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Alvorio.QB.QingBiaoCommon;
using Alvorio.Ztb.ApiClient.Utils;
using Newtonsoft.Json.Linq;
using PlatformServer;
using Prism.Services.Dialogs;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Bizlogic.global;
using RenmeTra.Login.Service.Helper;
using RenmeTra.Login.Service.Login;
using RenmeTra.Login.Service.Services;
using Xunit;

namespace Tests.Login
{
    /// <summary>Starts the platform server stand-in on a free loopback port and points the program's settings at it.</summary>
    public sealed class PlatformFixture : IDisposable
    {
        public const string Phone = "13800000001", Password = "pw-1", UserGuid = "user-1";
        public readonly Server Server;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "login-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is the private static field behind BasicDB.Instance. It is written directly so the
        /// process-wide instance can be swapped here and restored in Dispose.
        /// </summary>
        static readonly FieldInfo BasicInstance = typeof(BasicDB).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the process-wide
        /// values from before the replacements below. Dispose puts them back.
        /// </summary>
        readonly object _oldBasic = BasicInstance.GetValue(null);
        readonly AdvTBGlobalSet _oldSet = AdvanceTBGlobalInfo.gSet;
        readonly TBTool_User _oldUser = AdvanceTBGlobalInfo.gUser;
        readonly AuthenticationItem _oldAuth = AuthenticationItem.Instance;
        readonly string _oldApiClient = HttpUtil4Api.ConfigFile;

        public PlatformFixture()
        {
            Directory.CreateDirectory(Dir);
            Crypto.NewSm2KeyPair(out string pub, out string priv);
            string users = Path.Combine(Dir, "users.json");
            File.WriteAllText(users, new JArray(new JObject
            {
                ["userguid"] = UserGuid, ["username"] = "Zhang San", ["phone"] = Phone, ["password"] = Password,
                ["danweiguid"] = "unit-1", ["danweiname"] = "ACME", ["headpicurl"] = "http://127.0.0.1/head.png"
            }).ToString());
            int port = FreePort.Next();
            Server = new Server(port, new ServerOptions { UsersFile = users, Sm2PrivateKey = priv, AppSecret = "test-secret", LifetimeSeconds = 300 }).Start();

            // A fresh settings object and authentication item keep earlier tests' values out of
            // these tests.
            AdvanceTBGlobalInfo.gSet = new AdvTBGlobalSet();
            AuthenticationItem.SetInstance(new AuthenticationItem());
            var set = AdvanceTBGlobalInfo.gSet.tempInfoDetail;
            set.PostUrl = Server.BaseUrl;
            set.AppKey = "test-app";
            set.AppSecret = "test-secret";
            set.SM2PublicKey = pub;
            set.NetCheckHost = "127.0.0.1";
            string apiClient = Path.Combine(Dir, "api-client.xml");
            File.WriteAllText(apiClient, "<ztb-api-client><clients><client><epaas-url>" + Server.BaseUrl + "service</epaas-url></client></clients></ztb-api-client>");
            HttpUtil4Api.ConfigFile = apiClient;

            // The basic settings normally come from the Access config DB (not under Mono): an instance with the URLs set.
            var basic = (BasicDB)FormatterServices.GetUninitializedObject(typeof(BasicDB));
            // GetUninitializedObject runs no constructor, so every member not set here keeps its
            // default value.
            basic.NeedCheckLogin = true;
            basic.FrmHomeType = "0";
            basic.IfNewVIPSystem = true;
            basic.BQ_FunVipUrl = Server.BaseUrl + "buy";
            basic.AdvancedLoginType = "3;4;2;1";
            // This is BaseUrl without its trailing slash; the paths appended elsewhere rely on
            // BaseUrl ending in one.
            typeof(BasicDB).GetProperty("MP_ServerURL").SetValue(basic, Server.BaseUrl.TrimEnd('/'));
            BasicInstance.SetValue(null, basic);
        }

        public string Admin(string path, object body = null)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
                return body == null ? client.DownloadString(Server.BaseUrl + path) : client.UploadString(Server.BaseUrl + path, JObject.FromObject(body).ToString());
        }

        public void Dispose()
        {
            Server.Dispose();
            BasicInstance.SetValue(null, _oldBasic);
            AdvanceTBGlobalInfo.gSet = _oldSet;
            AdvanceTBGlobalInfo.gUser = _oldUser;
            AuthenticationItem.SetInstance(_oldAuth);
            HttpUtil4Api.ConfigFile = _oldApiClient;
            // A leftover file in the temp directory must not fail the run.
            try { Directory.Delete(Dir, true); } catch { }
        }
    }

    [CollectionDefinition("Login", DisableParallelization = true)] // runs alone: it swaps the process-wide BasicDB.Instance
    public class LoginCollection : ICollectionFixture<PlatformFixture> { }

    /// <summary>Answers the purchase page with Cancel and the consume confirmation with Yes.</summary>
    class FakeDialogs : IDialogService
    {
        /// <summary>
        /// Dialog names are recorded in the order shown, so tests can compare the exact sequence.
        /// </summary>
        public readonly List<string> Shown = new List<string>();
        public void Show(string name, IDialogParameters p, Action<IDialogResult> cb) => ShowDialog(name, p, cb);
        public void Show(string name, IDialogParameters p, Action<IDialogResult> cb, string w) => ShowDialog(name, p, cb);
        public void ShowDialog(string name, IDialogParameters p, Action<IDialogResult> cb, string w) => ShowDialog(name, p, cb);
        public void ShowDialog(string name, IDialogParameters p, Action<IDialogResult> cb)
        {
            Shown.Add(name);
            var ps = new DialogParameters();
            // Every result carries isorno "1"; CanUse passes it back through its ref argument.
            ps.Add("isorno", "1");
            cb(new DialogResult(name == "ConsumeView" ? ButtonResult.Yes : ButtonResult.Cancel, ps));
        }
    }

    [Collection("Login")]
    public class LoginTests
    {
        readonly PlatformFixture _f;
        public LoginTests(PlatformFixture f)
        {
            _f = f;
            // xUnit makes a new LoginTests per test while the fixture is shared, so each test
            // starts with an empty global user.
            AdvanceTBGlobalInfo.gUser = new TBTool_User();
        }

        /// <summary>
        /// Each call gives a new file name, so no test reads a uiset another test wrote.
        /// </summary>
        string Ini() => Path.Combine(_f.Dir, Guid.NewGuid().ToString("N") + "-uiset.ini");

        [Fact]
        public void PasswordLogin_FillsGlobalUser_AndWritesUiset()
        {
            string ini = Ini(), err = "";
            TBTool_User u = AdvanceTBGlobalInfo.gUser;
            Assert.True(new PSWLogin(new LoginManage(null)).DoPwdLogin(PlatformFixture.Phone, PlatformFixture.Password, true, "", ini, ref err, ref u), err);

            var g = AdvanceTBGlobalInfo.gUser;
            Assert.Equal(PlatformFixture.UserGuid, g.UserGuid);
            Assert.Equal("Zhang San", g.UserName);
            Assert.Equal("ACME", g.CompanyName);
            Assert.True(g.IsLogin);
            Assert.Equal("Pwd", g.LoginType);
            Assert.False(g.IsVip); // the gateway says not paid
            Assert.Equal(PlatformFixture.UserGuid, AuthenticationItem.Instance.UserGuid);
            Assert.Equal("Zhang San", RWIniHelper.ReadValue("Login", "UserName", ini));
            Assert.Equal("true", RWIniHelper.ReadValue("Login", "Jzmm", ini));
            // The user GUID is stored AES-encrypted in the ini, not as plain text.
            Assert.Equal(PlatformFixture.UserGuid, new AES().AESDecrypt(RWIniHelper.ReadValue("Login", "UserGuid", ini)));
            Assert.Contains(PlatformFixture.UserGuid, RWIniHelper.ReadValue("Login2", "UserInfo", ini));
        }

        [Fact]
        public void SmsCode_ThenSmsLogin_RegistersNewPhoneAndLogsIn()
        {
            const string phone = "13900000002";
            var mobile = new MobileLogin(new LoginManage(null));
            string err = "";
            Assert.True(mobile.GetSms(phone, ref err), err);
            string code = (string)JObject.Parse(_f.Admin("admin/smscode?phone=" + phone))["custom"]["code"];

            TBTool_User u = AdvanceTBGlobalInfo.gUser;
            // A wrong code is refused with the server's message; the login gets its own ini, which
            // is never read.
            Assert.False(mobile.DoSmsLogin(phone, "000000", false, "", Ini(), ref err, ref u));
            Assert.Equal("注册失败：验证码错误", err);

            string ini = Ini();
            Assert.True(mobile.DoSmsLogin(phone, code, false, "", ini, ref err, ref u), err);
            Assert.Equal(phone, AdvanceTBGlobalInfo.gUser.Phone);
            Assert.False(string.IsNullOrEmpty(AdvanceTBGlobalInfo.gUser.UserGuid));
            Assert.Equal("Sms", AdvanceTBGlobalInfo.gUser.LoginType);
            // After an SMS login, the phone number is what lands under the key IP.
            Assert.Equal(phone, RWIniHelper.ReadValue("Login", "IP", ini));
        }

        [Fact]
        public void QrLogin_ReachesLoggedIn_WhenTheServerReportsTheScan()
        {
            var scan = new ScanCodeLogin(new TBContext());
            try { scan.GetQRImage(); }
            catch (MissingMethodException) { } // the QR is created on the server first; WPF's BitmapImage is not there under Mono
            TBTool_User u = AdvanceTBGlobalInfo.gUser;
            // Before any scan, polling reports false and leaves the user logged out.
            Assert.False(scan.picTime_Tick(ref u, BasicDB.Instance));
            Assert.False(AdvanceTBGlobalInfo.gUser.IsLogin);

            _f.Admin("admin/qrscan", new { phone = PlatformFixture.Phone });
            Assert.True(scan.picTime_Tick(ref u, BasicDB.Instance));
            Assert.True(AdvanceTBGlobalInfo.gUser.IsLogin);
            Assert.Equal("BZT", AdvanceTBGlobalInfo.gUser.LoginType);
            Assert.Equal(PlatformFixture.Phone, AdvanceTBGlobalInfo.gUser.LoginID);
        }

        [Fact]
        public void CanUse_AndIsAuthorized_RefuseUnpaid_PassOnlyAfterPaid()
        {
            const string user = "user-paid-check";
            var auth = AuthenticationItem.Instance;
            auth.UserGuid = user; auth.ApplicationGuid = "app-1"; auth.FunctionGuid = "func-1"; auth.Prefectureno = "E01";
            auth.IsVip = "1"; auth.IsBeta = "0";
            var ctr = new CtrLoginBase();
            var dialogs = new FakeDialogs();

            Assert.False(ctr.isauthorized());
            Assert.False(ctr.CanUse(dialogs));
            Assert.Equal(new[] { "CtrBrowserView" }, dialogs.Shown); // sent to the purchase page, which was closed

            _f.Admin("admin/setpaid", new { userguid = user, uses = 3 });
            // The list is cleared so only the dialogs of the second CanUse are compared.
            dialogs.Shown.Clear();
            Assert.True(ctr.isauthorized());
            string isorno = "";
            bool hasAccess = false;
            Assert.True(ctr.CanUse(dialogs, ref isorno, ref hasAccess));
            Assert.Equal(new[] { "ConsumeView" }, dialogs.Shown);
            Assert.Equal("1", isorno);
        }
    }
}
