namespace Alvorio.ZTB.QingBiao.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
            global::Startup.StartupHelper.Initialize();
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Alvorio.ZTB.QingBiao.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        internal static byte[] Dog_xml
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject(global::StringResolver.Resolve(446), resourceCulture)));
            }
        }

        internal static byte[] Dog6_xml
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject(global::StringResolver.Resolve(464), resourceCulture)));
            }
        }

        internal static string HeBeiSL346Imp
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(484), resourceCulture);
            }
        }

        internal static byte[] PublicKey
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject(global::StringResolver.Resolve(514), resourceCulture)));
            }
        }

        internal static string QBBaseInfo
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(536), resourceCulture);
            }
        }

        internal static string QBBaseInfo_DQShanDong
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(560), resourceCulture);
            }
        }

        internal static string QBInfo
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(606), resourceCulture);
            }
        }

        internal static string QBInfo_DQHuBeiSheng
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(622), resourceCulture);
            }
        }

        internal static string QDHashTable_DQ_YingYuan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(664), resourceCulture);
            }
        }

        internal static string QDHashTable_DQAnHui
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(714), resourceCulture);
            }
        }

        internal static string QDHashTable_DQanshan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(756), resourceCulture);
            }
        }

        internal static string QDHashTable_DQChangShaGC
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(800), resourceCulture);
            }
        }

        internal static string QDHashTable_DQChangZhouE
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(852), resourceCulture);
            }
        }

        internal static string QDHashTable_DQChongQingGGZY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(904), resourceCulture);
            }
        }

        internal static string QDHashTable_DQFuJian
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(962), resourceCulture);
            }
        }

        internal static string QDHashTable_DQSelmeVia
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1006), resourceCulture);
            }
        }

        internal static string QDHashTable_DQGDYGCG
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1066), resourceCulture);
            }
        }

        internal static string QDHashTable_DQGuangDong
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1110), resourceCulture);
            }
        }

        internal static string QDHashTable_DQGuangDongFoShan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1160), resourceCulture);
            }
        }

        internal static string QDHashTable_DQGuangXi
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1222), resourceCulture);
            }
        }

        internal static string QDHashTable_DQGuiZhou
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1268), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHaiNanJG
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1314), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHaiNing
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1362), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHeBei
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1408), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHeBeiJT
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1450), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHeiLongJiangGGZY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1496), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHNGGZY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1560), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHuBeiSheng
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1604), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHuNan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1656), resourceCulture);
            }
        }

        internal static string QDHashTable_DQHYC
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1698), resourceCulture);
            }
        }

        internal static string QDHashTable_DQJiangSu
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1736), resourceCulture);
            }
        }

        internal static string QDHashTable_DQJiangXi
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1782), resourceCulture);
            }
        }

        internal static string QDHashTable_DQJiLin
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1828), resourceCulture);
            }
        }

        internal static string QDHashTable_DQJLSYTH
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1870), resourceCulture);
            }
        }

        internal static string QDHashTable_DQLiaoNing
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1914), resourceCulture);
            }
        }

        internal static string QDHashTable_DQFenriLin
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(1962), resourceCulture);
            }
        }

        internal static string QDHashTable_DQNanTongGGZY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2016), resourceCulture);
            }
        }

        internal static string QDHashTable_DQQingHai
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2070), resourceCulture);
            }
        }

        internal static string QDHashTable_DQShanDong
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2116), resourceCulture);
            }
        }

        internal static string QDHashTable_DQShanXi
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2164), resourceCulture);
            }
        }

        internal static string QDHashTable_DQSiChuan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2208), resourceCulture);
            }
        }

        internal static string QDHashTable_DQXDEJY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2254), resourceCulture);
            }
        }

        internal static string QDHashTable_DQXEPT
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2296), resourceCulture);
            }
        }

        internal static string QDHashTable_DQXianECommon
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2336), resourceCulture);
            }
        }

        internal static string QDHashTable_DQXinJiang
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2390), resourceCulture);
            }
        }

        internal static string QDHashTable_DQXiXian
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2438), resourceCulture);
            }
        }

        internal static string QDHashTable_DQXJYGCG
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2482), resourceCulture);
            }
        }

        internal static string QDHashTable_DQXJYGCG1
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2526), resourceCulture);
            }
        }

        internal static string QDHashTable_DQXMBC
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2572), resourceCulture);
            }
        }

        internal static string QDHashTable_DQQuadeToDQ
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2612), resourceCulture);
            }
        }

        internal static string QDHashTable_DQYCYanDuQu
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2660), resourceCulture);
            }
        }

        internal static string QDHashTable_DQCalriVia
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2710), resourceCulture);
            }
        }

        internal static string QDHashTable_DQZheJiang
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2760), resourceCulture);
            }
        }

        internal static string QDHashTable_DQEllaRel
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2808), resourceCulture);
            }
        }

        internal static string QDInfo_DQ_YingYuan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2854), resourceCulture);
            }
        }

        internal static string QDInfo_DQAnHui
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2894), resourceCulture);
            }
        }

        internal static string QDInfo_DQanshan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2926), resourceCulture);
            }
        }

        internal static string QDInfo_DQChangShaGC
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(2960), resourceCulture);
            }
        }

        internal static string QDInfo_DQChangZhouE
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3002), resourceCulture);
            }
        }

        internal static string QDInfo_DQChongQingGGZY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3044), resourceCulture);
            }
        }

        internal static string QDInfo_DQFuJian
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3092), resourceCulture);
            }
        }

        internal static string QDInfo_DQSelmeVia
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3126), resourceCulture);
            }
        }

        internal static string QDInfo_DQGDYGCG
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3176), resourceCulture);
            }
        }

        internal static string QDInfo_DQGuangDong
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3210), resourceCulture);
            }
        }

        internal static string QDInfo_DQGuangDongFoShan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3250), resourceCulture);
            }
        }

        internal static string QDInfo_DQGuangXi
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3302), resourceCulture);
            }
        }

        internal static string QDInfo_DQGuiZhou
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3338), resourceCulture);
            }
        }

        internal static string QDInfo_DQHaiNanJG
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3374), resourceCulture);
            }
        }

        internal static string QDInfo_DQHaiNing
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3412), resourceCulture);
            }
        }

        internal static string QDInfo_DQHeBei
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3448), resourceCulture);
            }
        }

        internal static string QDInfo_DQHeBeiJT
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3480), resourceCulture);
            }
        }

        internal static string QDInfo_DQHeiLongJiangGGZY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3516), resourceCulture);
            }
        }

        internal static string QDInfo_DQHNGGZY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3570), resourceCulture);
            }
        }

        internal static string QDInfo_DQHuBeiSheng
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3604), resourceCulture);
            }
        }

        internal static string QDInfo_DQHuNan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3646), resourceCulture);
            }
        }

        internal static string QDInfo_DQHYC
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3678), resourceCulture);
            }
        }

        internal static string QDInfo_DQJiangSu
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3706), resourceCulture);
            }
        }

        internal static string QDInfo_DQJiangXi
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3742), resourceCulture);
            }
        }

        internal static string QDInfo_DQJiLin
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3778), resourceCulture);
            }
        }

        internal static string QDInfo_DQJLSYTH
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3810), resourceCulture);
            }
        }

        internal static string QDInfo_DQLiaoNing
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3844), resourceCulture);
            }
        }

        internal static string QDInfo_DQFenriLin
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3882), resourceCulture);
            }
        }

        internal static string QDInfo_DQNanTongGGZY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3926), resourceCulture);
            }
        }

        internal static string QDInfo_DQQingHai
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(3970), resourceCulture);
            }
        }

        internal static string QDInfo_DQShanDong
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4006), resourceCulture);
            }
        }

        internal static string QDInfo_DQShanXi
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4044), resourceCulture);
            }
        }

        internal static string QDInfo_DQSiChuan
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4078), resourceCulture);
            }
        }

        internal static string QDInfo_DQTaiZhouSXYTH
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4114), resourceCulture);
            }
        }

        internal static string QDInfo_DQXDEJY
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4160), resourceCulture);
            }
        }

        internal static string QDInfo_DQXEPT
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4192), resourceCulture);
            }
        }

        internal static string QDInfo_DQXianECommon
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4222), resourceCulture);
            }
        }

        internal static string QDInfo_DQXinJiang
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4266), resourceCulture);
            }
        }

        internal static string QDInfo_DQXiXian
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4304), resourceCulture);
            }
        }

        internal static string QDInfo_DQXJYGCG
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4338), resourceCulture);
            }
        }

        internal static string QDInfo_DQXJYGCG1
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4372), resourceCulture);
            }
        }

        internal static string QDInfo_DQXMBC
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4408), resourceCulture);
            }
        }

        internal static string QDInfo_DQQuadeToDQ
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4438), resourceCulture);
            }
        }

        internal static string QDInfo_DQYCYanDuQu
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4476), resourceCulture);
            }
        }

        internal static string QDInfo_DQCalriVia
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4516), resourceCulture);
            }
        }

        internal static string QDInfo_DQZheJiang
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4556), resourceCulture);
            }
        }

        internal static string QDInfo_DQEllaRel
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4594), resourceCulture);
            }
        }

        internal static string 开放接口授权码
        {
            get
            {
                return ResourceManager.GetString(global::StringResolver.Resolve(4630), resourceCulture);
            }
        }
    }
}
