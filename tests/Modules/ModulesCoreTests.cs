using System.IO;
using AlvorioWinLib.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Modules.Core.Services;
using Xunit;

namespace Tests.Modules
{
    [Collection("Bizlogic")]
    public class ModulesCoreTests
    {
        private const string ShandongGuid = "4f0c2a51-6d0e-4a53-9d55-0b6a3c1e7a01";

        /// <summary>The startup login with Shutdown recorded instead of closing the WPF application.</summary>
        private class StartupLogin : AdvanceTBGlobalService
        {
            public bool ShutDown;

            public StartupLogin() : base(new FunctionService(), new LoginService())
            {
            }

            /// <summary>
            /// This records the call so the test can check it while the test process keeps running.
            /// </summary>
            protected override void Shutdown() => ShutDown = true;
        }

        [Fact]
        public void FunctionService_reads_the_shipped_module_config()
        {
            using (new ShippedModule())
            {
                var module = new FunctionService().GetModuleFunctionItems();

                Assert.Equal("RT_009_BASIC", module.ApplicationNo);
                Assert.Equal("1", module.IsStandAlone);
                var function = Assert.Single(module.FunctionItems);
                Assert.Equal("ThemeView", function.ViewName);
                Assert.Equal("1", function.IsStandAlone);
            }
        }

        [Fact]
        public void Login_argument_made_with_3DES_becomes_the_authentication_item_and_a_malformed_one_shuts_down()
        {
            using (new ShippedModule())
            {
                var login = new AuthenticationItem { UserGuid = "u-1", UserName = "张三", Phone = "13800000000", ZQGuid = ShandongGuid, ApplicationNo = "RT_009_BASIC" };
                // The application number is the encryption key, so only the module with that
                // number can read the argument.
                var argument = new Trip3DES().EncryptString(JsonConvert.SerializeObject(login), "RT_009_BASIC");

                var service = new StartupLogin();
                service.BindAuthenticationItem(argument, "RT_009_BASIC");

                Assert.False(service.ShutDown);
                Assert.Equal("u-1", AuthenticationItem.Instance.UserGuid);
                Assert.Equal("张三", AuthenticationItem.Instance.UserName);
                Assert.Equal(ShandongGuid, AuthenticationItem.Instance.ZQGuid);
                // The login's region is recorded as the chosen one (stand-alone module).
                Assert.Contains("山东", File.ReadAllText(Path.Combine(ShippedModule.Dir, "Area.ini")));

                var rejecting = new StartupLogin();
                // The last four characters are replaced so the Base64 length stays valid but the
                // ciphertext's end changes.
                rejecting.BindAuthenticationItem(argument.Substring(0, argument.Length - 4) + "AAA=", "RT_009_BASIC");
                Assert.True(rejecting.ShutDown);
                // Made with another application's number: not this module's login.
                var other = new StartupLogin();
                // This login is encrypted with another number than the one the module is given.
                other.BindAuthenticationItem(new Trip3DES().EncryptString(JsonConvert.SerializeObject(login), "QB_001_BASIC"), "RT_009_BASIC");
                Assert.True(other.ShutDown);
            }
        }

        [Fact]
        public void Without_a_login_argument_only_a_stand_alone_module_starts()
        {
            using (new ShippedModule())
            {
                var standAlone = new StartupLogin();
                standAlone.Init();
                Assert.False(standAlone.ShutDown);
                Assert.Equal("RT_009_BASIC", AuthenticationItem.Instance.ApplicationNo);
                // No region recorded and no login: the default region of Area.json.
                Assert.Equal("370000", AuthenticationItem.Instance.XiaQuCode);
            }
            // This is the same config without IsStandAlone, a module that may only be launched
            // with a login.
            var launchedOnly = JObject.Parse(ShippedModule.ShippedJson);
            launchedOnly.Remove("IsStandAlone");
            using (new ShippedModule(launchedOnly.ToString()))
            {
                var launched = new StartupLogin();
                launched.Init();
                Assert.True(launched.ShutDown);
            }
        }

        [Fact]
        public void ClearTempService_empties_Temp_and_FileTemp_and_keeps_them()
        {
            var temp = Path.Combine(ShippedModule.Dir, "Temp");
            var fileTemp = Path.Combine(ShippedModule.Dir, "FileTemp");
            Directory.CreateDirectory(Path.Combine(temp, "sub", "deeper"));
            File.WriteAllText(Path.Combine(temp, "sub", "deeper", "a.txt"), "a");
            File.WriteAllText(Path.Combine(temp, "b.txt"), "b");
            // The read-only file must be removed as well.
            new FileInfo(Path.Combine(temp, "b.txt")).IsReadOnly = true;
            Directory.CreateDirectory(fileTemp);
            File.WriteAllText(Path.Combine(fileTemp, "c.pdf"), "c");

            new ClearTempService().ClearTempPath();

            // GetFileSystemEntries throws on a missing directory, so these also prove both
            // directories were kept.
            Assert.Empty(Directory.GetFileSystemEntries(temp));
            Assert.Empty(Directory.GetFileSystemEntries(fileTemp));
        }
    }
}
