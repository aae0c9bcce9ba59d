using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using PlatformServer;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Login.Service.Login;
using RenmeTra.Login.Service.Services;
using RenmeTra.Modules.Core.Services;
using Xunit;

namespace Tests.Modules
{
    /// <summary>The main program's shipped App.config, api-client.xml shape and stand-in data, with the stand-in started as README says.</summary>
    [Collection("Login")] // takes that collection's BasicDB; swaps the process-wide settings and restores them
    public class ShippedPlatformSettingsTests
    {
        static string Shipped(string name) => Path.Combine(ShippedModule.Dir, "ShellAssets", name);

        [Fact]
        public void Shipped_settings_sign_in_and_give_each_region_its_application_and_notices()
        {
            // The SM2 key (group 1) and app secret (group 2) come from the README's start command,
            // so the server runs exactly as documented.
            var start = Regex.Match(File.ReadAllText(Shipped("README.md")), @"PlatformData\.json --sm2key (\S+) --appsecret (\S+)");
            var app = XDocument.Load(Shipped("App.config")).Descendants("add").ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));
            // The App.config secret has to match the one the server starts with, or sign-in would
            // fail for an unrelated reason.
            Assert.Equal(start.Groups[2].Value, app["MinonorAppSecret"]);
            var user = (JObject)JObject.Parse(File.ReadAllText(Shipped("PlatformData.json")))["users"][0];
            // A free port lets the server start even when the shipped port 18080 is taken.
            int port = FreePort.Next();
            // gSet and gUser are process-wide; they are kept here and restored in the finally.
            var oldSet = AdvanceTBGlobalInfo.gSet;
            var oldUser = AdvanceTBGlobalInfo.gUser;
            // api-client.xml is rewritten below and put back from this copy.
            string apiClient = Path.Combine(ShippedModule.Dir, "api-client.xml"), oldApiClient = File.ReadAllText(apiClient);
            using (var server = new Server(port, new ServerOptions { UsersFile = Shipped("PlatformData.json"), Sm2PrivateKey = start.Groups[1].Value, AppSecret = start.Groups[2].Value }).Start())
            using (new ShippedModule())
            {
                try
                {
                    AdvanceTBGlobalInfo.gSet = new AdvTBGlobalSet();
                    var set = AdvanceTBGlobalInfo.gSet.tempInfoDetail;
                    set.PostUrl = server.BaseUrl;
                    set.AppKey = app["PlatformAppKey"];
                    set.AppSecret = app["PlatformAppSecret"];
                    set.SM2PublicKey = app["PlatformSM2PublicKey"];
                    set.NetCheckHost = app["NetCheckHost"];
                    string err = "", ini = Path.Combine(ShippedModule.Dir, "shipped-uiset.ini");
                    TBTool_User u = AdvanceTBGlobalInfo.gUser = new TBTool_User();
                    // The wrong password has to be refused first, so the sign-in below shows the
                    // password is really checked.
                    Assert.False(new PSWLogin(new LoginManage(null)).DoPwdLogin((string)user["phone"], "wrong", false, "", ini, ref err, ref u));
                    Assert.True(new PSWLogin(new LoginManage(null)).DoPwdLogin((string)user["phone"], (string)user["password"], false, "", ini, ref err, ref u), err);

                    // The Shell's api-client.xml, at this stand-in's port: the notice dialog reads its ads through it.
                    File.WriteAllText(apiClient, oldApiClient.Replace("http://127.0.0.1:18080/", server.BaseUrl));
                    // GetArea and the ads lookup below both use this application number.
                    AuthenticationItem.Instance.ApplicationNo = "RT_009_BASIC";
                    var areas = new LoginService().GetArea();
                    Assert.Equal(2, areas.Count);
                    foreach (var area in areas)
                    {
                        var appInfo = new LoginService().Getapplicationguid(area.Guid);
                        // Each region's application info has exactly three non-empty entries.
                        Assert.Equal(3, appInfo.Count(s => !string.IsNullOrEmpty(s)));
                        var ads = new PlatformService().getprefectureinfo(area.Guid).applicationlist.Single(a => a.applicationno == "RT_009_BASIC").appadlist;
                        // At least one of the application's ads in each region is in use ("1").
                        Assert.Contains(ads, ad => ad.isuse == "1");
                    }
                }
                finally
                {
                    // Restored even when an assertion fails, because other tests read this file
                    // and these globals.
                    File.WriteAllText(apiClient, oldApiClient);
                    AdvanceTBGlobalInfo.gSet = oldSet;
                    AdvanceTBGlobalInfo.gUser = oldUser;
                }
            }
        }
    }
}
