using System;
using System.IO;
using System.Xml;
using RenmeTra.Bizlogic.Core.Models;

namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 全局信息：当前登录用户 gUser 与平台接口设置 gSet。
    /// </summary>
    public static class AdvanceTBGlobalInfo
    {
        /// <summary>
        /// Starts as an empty user, so gUser is non-null until something assigns null to it.
        /// </summary>
        public static TBTool_User gUser { get; set; } = new TBTool_User();

        /// <summary>
        /// The initializer reads the config when the class is first used, and InitAdvTBGlobalInfo
        /// reads it again.
        /// </summary>
        public static AdvTBGlobalSet gSet { get; set; } = AdvTBGlobalSet.FromAppConfig();

        /// <summary>
        /// 初始化：重新读取平台设置，并由鉴权参数（启动参数或记住的登录）建立当前用户；是否已登录由平台确认（如 GetUserDetail）后再置。
        /// </summary>
        public static void InitAdvTBGlobalInfo()
        {
            gSet = AdvTBGlobalSet.FromAppConfig();
            // Instance is never null because SetInstance replaces null with an empty item, though
            // its fields may be null.
            var auth = AuthenticationItem.Instance;
            // A new user object replaces the old one, so references held to the previous gUser
            // keep their old values.
            gUser = new TBTool_User
            {
                UserGuid = auth.UserGuid,
                UserName = auth.UserName,
                Phone = auth.Phone,
                HeadPicUrl = auth.HeadPicUrl,
                DanWeiGuid = auth.DanWeiGuid,
            };
        }
    }

    /// <summary>
    /// 平台接口设置
    /// </summary>
    public class AdvTBGlobalSet
    {
        public TempInfoDetail tempInfoDetail { get; set; } = new TempInfoDetail();

        /// <summary>
        /// 读取程序配置文件 appSettings 中的 PlatformPostUrl、PlatformAppKey、PlatformAppSecret、PlatformSM2PublicKey、NetCheckHost。
        /// </summary>
        public static AdvTBGlobalSet FromAppConfig()
        {
            var set = new AdvTBGlobalSet();
            try
            {
                // The config file is parsed with XmlDocument on every call instead of through
                // ConfigurationManager's cached values.
                string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                {
                    return set;
                }
                var doc = new XmlDocument();
                doc.Load(file);
                string Get(string key) => doc.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']/@value")?.Value;
                // A key missing from the file keeps the default value, while a key present with
                // value="" sets the field to "".
                set.tempInfoDetail.PostUrl = Get("PlatformPostUrl") ?? set.tempInfoDetail.PostUrl;
                set.tempInfoDetail.AppKey = Get("PlatformAppKey") ?? set.tempInfoDetail.AppKey;
                set.tempInfoDetail.AppSecret = Get("PlatformAppSecret") ?? set.tempInfoDetail.AppSecret;
                set.tempInfoDetail.SM2PublicKey = Get("PlatformSM2PublicKey") ?? set.tempInfoDetail.SM2PublicKey;
                set.tempInfoDetail.NetCheckHost = Get("NetCheckHost") ?? set.tempInfoDetail.NetCheckHost;
            }
            catch
            {
            }
            // On a read or parse error, keys applied before the error keep their values and the
            // rest keep their defaults.
            return set;
        }
    }

    /// <summary>
    /// 平台接口地址与密钥
    /// </summary>
    public class TempInfoDetail
    {
        /// <summary>平台接口根地址（以 / 结尾），如 usercommon/…、tool/…、platformcommon/… 的前缀</summary>
        public string PostUrl { get; set; } = "";
        public string AppKey { get; set; } = "";
        public string AppSecret { get; set; } = "";
        /// <summary>平台 SM2 公钥（04 开头的十六进制）</summary>
        public string SM2PublicKey { get; set; } = "";
        /// <summary>网络检测时 ping 的主机</summary>
        public string NetCheckHost { get; set; } = "www.baidu.com";
    }
}
