/*
 * Converts check points between an encrypted menu tree (first levels, 二级目录, 检测点) and a flat JSON
 * list of sites and nodes. LoadAnBiaoContentXMLNew groups a result file's nodes under the menu for
 * display. GetStandardsJson decrypts the menu and writes it flat through
 * OptimizeJsonToAnBiaoFormat and GetAnBiaoValue, which reads each point's ';'-separated NodeInfo.
 * ZBJsontoZDY reverses this: it maps old codes with AutoNodeCoude, rebuilds NodeInfo with
 * GetBusinessValue or files new points by GetCataLogName, and encrypts the menu back.
 * CheckIsNewFormat runs those two in that order on one file when CompareNodeCodes finds the code
 * sets differ.
 */
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Models;
using RenmeTra.SmartFormatting.Core.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using RenmeTra.Bizlogic.@global;

namespace RenmeTra.SmartFormatting.Core.Service
{
    /// <summary>
    /// json文件转换为检测点
    /// </summary>
    public class JsonToCheckInfo : IJsonToCheckInfo
    {
        #region 读取文件

        /// <summary>
        /// 按照规则解析content
        /// </summary>
        /// <param name="anbiaopath">地址</param>
        /// <returns></returns>
        public List<FirstLevelModel> LoadAnBiaoContentXMLNew(string anbiaopath, SharedImplementationInfo sharedService, TBContext tbcontext)
        {
            // Returns an empty list when the path is empty; otherwise one FirstLevelModel per menu
            // entry that matched at least one node in the file, each holding only its matching
            // second levels.
            List<FirstLevelModel> firstLevels = new List<FirstLevelModel>();
            if (!string.IsNullOrEmpty(anbiaopath))
            {
                // The file at anbiaopath is read as plain UTF-8 JSON of sites and nodes; it is not
                // decrypted.
                QBCheckResult fromJson = JSONHelper.DeserializeObject<QBCheckResult>(System.IO.File.ReadAllText(anbiaopath, System.Text.Encoding.UTF8));
                // 读取检测点菜单
                List<CheckMenu1> AnBiaoMenuList = AssemblyHelper.GetExtType<Service_Optimize>().NewGetCheckPoints(tbcontext);
                // When a menu file exists at sharedService.iniPath, its decrypted content replaces
                // the menu from NewGetCheckPoints, so the local file's directory layout and point
                // lists decide the grouping.
                if (File.Exists(sharedService.iniPath)) AnBiaoMenuList = JSONHelper.DeserializeObject<List<CheckMenu1>>(new EncryptService().ABDecrypt(sharedService.iniPath, Alvorio.TbSettingNsp.CommonFuncs.DESKey));
                foreach (var model in AnBiaoMenuList)
                {
                    FirstLevelModel firstLevelModel = new FirstLevelModel();
                    firstLevelModel.FirstLevelName = model.目录名;
                    List<SecondLevelModel> listsecondLevel = new List<SecondLevelModel>();
                    foreach (var item in model.二级目录)
                    {
                        SecondLevelModel secondLevelModel = new SecondLevelModel();
                        secondLevelModel.SecondLevelName = item.目录名;
                        List<CheckPoint> checkPoints = new List<CheckPoint>();
                        List<AnBiaoMenuListModel> codeValuePairslist = new List<AnBiaoMenuListModel>();
                        CheckMenu2 checkMenu2 = new CheckMenu2();
                        checkMenu2.目录名 = item.目录名;
                        // The list below is shared across all sites, so one second level collects
                        // matching nodes from every site, in file order.
                        foreach (var site in fromJson.anbiaoformat.sites)
                        {
                            foreach (var node in site.nodes)
                            {

                                // Matching is textual: the second level's point list is serialized
                                // to JSON, and a node belongs here when its NodeCode appears
                                // anywhere in that text.
                                if (JSONHelper.JsonSerializer(item.检测点).Contains(node.NodeCode))
                                {
                                    CheckPoint checkPoint = new CheckPoint();
                                    checkPoint.NodeValue = node.NodeValue;
                                    checkPoint.NodeCode = node.NodeCode;
                                    checkPoint.NodeName = node.NodeName;
                                    checkPoint.IsRenGong = node.isRenGong;
                                    checkPoint.NodeInfo = node.NodeInfo;
                                    checkPoints.Add(checkPoint);
                                    AnBiaoMenuListModel an = new AnBiaoMenuListModel();
                                    try
                                    {
                                        // NodeValue is expected to be NodeValues JSON, and the
                                        // display text becomes "name：keyname". Any exception here,
                                        // whether a parse failure or a null result, falls through
                                        // to the catch below.
                                        NodeValues valueAndUnitByName = Newtonsoft.Json.JsonConvert.DeserializeObject<NodeValues>(node.NodeValue);
                                        an.AnBiaoMenuListInfo = node.NodeName + "：" + valueAndUnitByName.keyname;
                                        an.IsRenGong = node.isRenGong;
                                        an.NodeCode = node.NodeCode;
                                        an.CheckName = node.NodeName;
                                        an.CheckValue = valueAndUnitByName.keyname;
                                        if (!string.IsNullOrEmpty(valueAndUnitByName.kvunit))
                                        {
                                            // The unit is appended after two spaces only when it
                                            // contains something other than digits. For example,
                                            // keyname "5" with kvunit "%" gives "Name：5  %", while
                                            // a kvunit of "3" is left off.
                                            if (!Regex.IsMatch(valueAndUnitByName.kvunit, "^[0-9]*$"))
                                            {
                                                an.AnBiaoMenuListInfo = an.AnBiaoMenuListInfo + "  " + valueAndUnitByName.kvunit;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // For raw NodeValue text, only the name is shown. The
                                        // exception is BG13 or a value containing a percent sign,
                                        // where the raw value follows "：". CheckValue always keeps
                                        // the raw value.
                                        an.AnBiaoMenuListInfo = node.NodeName;
                                        if (node.NodeCode == "BG13" || node.NodeValue.Contains("%"))
                                        {
                                            an.AnBiaoMenuListInfo = node.NodeName + "：" + node.NodeValue;
                                        }
                                        an.IsRenGong = node.isRenGong;
                                        an.NodeCode = node.NodeCode;
                                        an.CheckName = node.NodeName;
                                        an.CheckValue = node.NodeValue;
                                    }

                                    codeValuePairslist.Add(an);

                                }


                            }
                            // This runs on every site pass, but it assigns the same list object
                            // each time, so the final list already holds every match.
                            secondLevelModel.aniBiaoMenuList = codeValuePairslist;
                        }
                        // A second level is kept only if at least one node matched it.
                        if (checkPoints.Count > 0)
                        {
                            listsecondLevel.Add(secondLevelModel);
                        }
                    }
                    if (listsecondLevel.Count > 0)
                    {
                        firstLevelModel.SecondLevel = listsecondLevel;
                    }
                    // The entry reaches the result only when the assignment above ran, that is,
                    // when at least one of its second levels matched.
                    if (firstLevelModel.SecondLevel != null)
                    {
                        firstLevels.Add(firstLevelModel);
                    }
                }
            }
            return firstLevels;
        }

        /// <summary>
        /// 获取标准报告检测点json
        /// </summary>
        /// <param name="sharedService"></param>
        /// <param name="IsNeedCheckNew"></param>
        /// <param name="inipath"></param>
        /// <param name="bakformatpath"></param>
        /// <returns></returns>
        public void GetStandardsJson(SharedImplementationInfo sharedService, bool IsNeedCheckNew = false, string inipath = "", string bakformatpath = "")
        {
            // Decrypts the menu at path and writes its flattened node JSON, unencrypted, to
            // format. Nothing is written when path does not exist. For the target, IsNeedCheckNew
            // selects sharedService.iniPath, otherwise nbformat.json under the startup folder is
            // used, and a non-empty bakformatpath overrides both.
            string format = "";
            // 查阅检测
            if (IsNeedCheckNew) format = sharedService.iniPath;
            // 设置界面，查看检测点菜单
            else format = Bizlogic.@global.Environments.StartupPath + "\\pdfparsinginfo\\标书拍照\\nbformat.json";
            // The source defaults to sharedService.iniPath, and a non-empty inipath replaces it.
            // With IsNeedCheckNew and no overrides, source and target are the same file, so the
            // encrypted menu is overwritten by plain JSON.
            string path = sharedService.iniPath;
            if (!string.IsNullOrEmpty(inipath)) path = inipath;
            if (!string.IsNullOrEmpty(bakformatpath)) format = bakformatpath;


            if (File.Exists(path))
            {
                List<CheckMenu1> AnBiaoMenuList = JSONHelper.DeserializeObject<List<CheckMenu1>>(new EncryptService().ABDecrypt(path, Alvorio.TbSettingNsp.CommonFuncs.DESKey));
                string result = JSONHelper.JsonSerializer(OptimizeJsonToAnBiaoFormat(AnBiaoMenuList));
                File.WriteAllText(format, result);
            }

        }
        /// <summary>
        /// 保存导出检测点
        /// </summary>
        /// <param name="AnBiaoMenuList"></param>
        public AnBiaoFormatModel OptimizeJsonToAnBiaoFormat(List<CheckMenu1> AnBiaoMenuList)
        {
            // Flattens every check point of every directory into the node list of a single site
            // whose sitename stays empty, so the output keeps no directory grouping.
            AnBiaoFormatModel anbiaoformat = new AnBiaoFormatModel();
            anbiaoformat anbiaoformat1 = new anbiaoformat();
            Site site = new Site();
            List<Node> nodelist = new List<Node>();
            string sitename = "";
            foreach (var menu1 in AnBiaoMenuList)
            {
                foreach (var menu2 in menu1.二级目录)
                {
                    foreach (var point in menu2.检测点)
                    {                       
                        // A point whose GetAnBiaoValue result is empty is left out; empty means
                        // the point is unset, fixed or has no matching option. BG50 is always left
                        // out.
                        string format = GetAnBiaoValue(point);
                        if (point.NodeCode != "BG50" && !string.IsNullOrEmpty(format))
                        {
                            Node node = new Node();
                            node.NodeCode = point.NodeCode;
                            node.NodeName = point.NodeName;
                            node.isRenGong = point.IsRenGong;
                            node.NodeValue = format;
                            nodelist.Add(node);
                        }
                    }
                }
            }
            site.nodes = nodelist;
            site.sitename = sitename;
            anbiaoformat1.sites.Add(site);
            anbiaoformat.anbiaoformat = anbiaoformat1;
            return anbiaoformat;
        }
        /// <summary>
        /// Turns a point's NodeInfo, split on ';', into the NodeValue string stored in the flat
        /// JSON, with the branch chosen by the point's Type. An empty return marks a point to omit,
        /// and any type not listed returns "".
        /// </summary>
        public string GetAnBiaoValue(CheckPoint PointInfo)
        {
            string value = "";
            string[] strarr = PointInfo.NodeInfo.Split(';');
            switch (PointInfo.Type)
            {
                case "文本框":
                    {
                        if (strarr.Length > 0)
                        {
                            // A first field of "几个标题" means no title value was set, so the point
                            // is omitted.
                            if (strarr[0] == "几个标题")
                            {
                                return "";
                            }
                            if (PointInfo.NodeCode == "BG13")
                            {
                                if (strarr.Length > 1)
                                {
                                    // BG13 keeps its list of titles from the second field, with §
                                    // and 、 turned into ';' and trailing separators trimmed. For
                                    // example, "A§B、C" becomes "A;B;C".
                                    value = strarr[1].Replace("§", ";").Replace("、", ";").TrimEnd(';');
                                }
                            }
                            else if (PointInfo.NodeCode == "BG50")
                            {
                                value = "[{\"codeText\":\"投标\",\"codeValue\":\"0\"}]";
                            }
                            else
                            {
                                // Other text-box points store the literal "单选框" as a marker, which
                                // ZBJsontoZDY and GetBusinessValue treat as carrying no value.
                                value = "单选框";
                            }
                        }else return "";
                    }
                    break;
                case "单选框":
                    {
                        if (strarr.Length > 0)
                        {
                            if (strarr[0] == "固化项目")
                            {
                                return "";
                            }
                            // Here NodeValue holds the option list as CodeItem JSON, and the
                            // second NodeInfo field is the chosen option's text. The result is
                            // NodeValues JSON with that text as keyname and its code as kvalue. If
                            // no option text equals the field, value stays "" and the point is
                            // omitted; when several match, the last one wins.
                            List<CodeItem> codeItems = JsonConvert.DeserializeObject<List<CodeItem>>(PointInfo.NodeValue);
                            foreach (var codeitem in codeItems)
                            {
                                if (strarr.Length > 1 && strarr[1] == codeitem.codeText)
                                {
                                    value = JSONHelper.JsonSerializer(new NodeValues { keyname = codeitem.codeText, kvalue = codeitem.codeValue });
                                }
                            }
                        }
                        else return "";
                    }
                    break;
                case "text&pullcombox":
                    {
                        // An empty number field means nothing was entered, so the point is
                        // omitted.
                        if (string.IsNullOrEmpty(strarr[0])) return "";
                        // The first field is the number, and NodeUnit may hold a unit list; only
                        // the first unit's text is appended. For example, "5" with a first unit of
                        // "%" gives "5%", and GetBusinessValue strips the percent sign again on
                        // the way back.
                        List<CodeItem> list = JsonConvert.DeserializeObject<List<CodeItem>>(PointInfo.NodeUnit);
                        if (list != null)
                        {
                            value = strarr[0] + list[0].codeText;
                        }
                        else
                        {
                            value = strarr[0];
                        }
                    }
                    break;
                case "text&combox":
                    {
                        if (string.IsNullOrEmpty(strarr[0])) return "";
                        List<CodeItem> list = JsonConvert.DeserializeObject<List<CodeItem>>(PointInfo.NodeUnit);
                        // The fields are number, unused and unit text. For NodeInfo "12;x;U" and a
                        // NodeUnit option with codeText "U" and codeValue "u1", the result has
                        // keyname "12U", kvalue "12" and kvunit "u1". An unmatched unit leaves
                        // value "".
                        foreach (var codeitem in list)
                        {
                            if (strarr[2] == codeitem.codeText)
                            {
                                value = JSONHelper.JsonSerializer(new NodeValues { keyname = strarr[0] + strarr[2], kvalue = strarr[0], kvunit = codeitem.codeValue });
                            }

                        }
                    }
                    break;
                case "pullcombox":
                    {
                        // As in the radio case, a first field of "固化项目" marks a fixed item with no
                        // value.
                        if (strarr[0] == "固化项目")
                        {
                            return "";
                        }
                        List<CodeItem> list = JsonConvert.DeserializeObject<List<CodeItem>>(PointInfo.NodeValue);
                        string sitename = "";
                        if(strarr.Length > 1)
                        {
                        // The second field names the option and the third is free text; single_i
                        // and single_s add a fixed suffix to that text. For "x;single_i;A" the
                        // keyname becomes "single_iA（从整体国民经济效益方面）" and kvalue is "A", which
                        // GetBusinessValue splits back into "single_i;single_i;A;".
                        if (strarr[1].ToString() == "single_i")
                        {
                            sitename = strarr[2].ToString() + "（从整体国民经济效益方面）";
                        }
                        if (strarr[1].ToString() == "single_s")
                        {
                            sitename = strarr[2].ToString() + "（从个体企业效益方面）";
                        }
                        foreach (var codeitem in list)
                        {
                            if (strarr[1] == codeitem.codeText)
                            {
                                value = JSONHelper.JsonSerializer(new NodeValues { keyname = codeitem.codeText + sitename, kvalue = strarr[2].ToString(), kvunit = codeitem.codeValue });
                            }
                        }
                        }
                    }
                    break;
            }
            return value;
        }
        /// <summary>
        /// 检查是否是新版
        /// </summary>
        public void CheckIsNewFormat(TBContext tbcontext, SharedImplementationInfo sharedService)
        {
            // 读取本地的检测点
            List<CheckMenu1> AnBiaoMenuListOld = JSONHelper.DeserializeObject<List<CheckMenu1>>(new EncryptService().ABDecrypt(sharedService.iniPath, Alvorio.TbSettingNsp.CommonFuncs.DESKey));
            // 读取新版检测点json文件
            List<CheckMenu1> AnBiaoMenuListNew = AssemblyHelper.GetExtType<Service_Optimize>().NewGetCheckPoints(tbcontext);
            // 对比规则为： 检测点都一样时，即为旧版，只要有新增、缺少状况，那就是新版
            if (!CompareNodeCodes(AnBiaoMenuListOld, AnBiaoMenuListNew))
            {
                // Runs only when the local and current code sets differ. GetStandardsJson must
                // come first because it turns the encrypted menu at iniPath into plain node JSON
                // in the same file, which ZBJsontoZDY then reads and re-encrypts.
                GetStandardsJson(sharedService, true);
                // 调用解析方法，重新转化
                ZBJsontoZDY(tbcontext, sharedService);
            }
        }
        //旧的设置界面菜单和新菜单对比
        public static bool CompareNodeCodes(List<CheckMenu1> lstnow, List<CheckMenu1> lstnew)
        {
            // 提取两个列表的NodeCode字符串集合
            HashSet<string> nowCodes = ExtractNodeCodes(lstnow);
            // Compares only the sets of non-empty codes, ignoring directories, order and
            // duplicates. For example, {BG03, ZN20} against {ZN20, BG03, BG03} counts as equal,
            // while a code added or removed on either side gives false.
            HashSet<string> newCodes = ExtractNodeCodes(lstnew);
            // Equal counts, plus every old code being present in the new set, mean the sets are
            // equal, so no reverse check is needed.
            if (nowCodes.Count != newCodes.Count)
            {
                return false;
            }
            foreach (var code in nowCodes)
            {
                if (!newCodes.Contains(code))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Collects codes across all three levels. Empty or null codes are skipped, so they never
        /// make two menus differ.
        /// </summary>
        private static HashSet<string> ExtractNodeCodes(List<CheckMenu1> list)
        {
            var nodeCodes = new HashSet<string>();

            foreach (var menu1 in list)
            {
                foreach (var menu2 in menu1.二级目录)
                {
                    foreach (var point in menu2.检测点)
                    {
                        if (!string.IsNullOrEmpty(point.NodeCode))
                        {
                            nodeCodes.Add(point.NodeCode);
                        }
                    }
                }
            }

            return nodeCodes;
        }
        /// <summary>
        /// 旧版JSON转CUR
        /// Task_No: T229682 T240760
        /// </summary>
        /// <param name="tbcontext"></param>
        /// <param name="sharedService"></param>
        public void ZBJsontoZDY(TBContext tbcontext, SharedImplementationInfo sharedService, string IniPath = "")
        {
            // Rebuilds the menu from NewGetCheckPoints, carries over values from the plain node
            // JSON at IniPath, then overwrites IniPath with the encrypted menu. The file must hold
            // plain JSON on entry and holds encrypted text on exit, so this follows
            // GetStandardsJson on the same file.
            if (string.IsNullOrEmpty(IniPath)) IniPath = sharedService.iniPath;
            // 读取检测点菜单
            List<CheckMenu1> AnBiaoMenuList = AssemblyHelper.GetExtType<Service_Optimize>().NewGetCheckPoints(tbcontext);
            //对比读取新的json文件
            QBCheckResult fromJson = JSONHelper.DeserializeObject<QBCheckResult>(System.IO.File.ReadAllText(IniPath, System.Text.Encoding.UTF8));

            string nodecode = "";
            string sitename = "";
            foreach (var site in fromJson.anbiaoformat.sites)
            {
                foreach (var node in site.nodes)
                {
                    // Older suffixed codes such as BG03R are mapped first so they meet the current
                    // menu's codes.
                    nodecode = AutoNodeCoude(node.NodeCode);
                    // The query is lazy and runs in the loop below; every point with this code, in
                    // any directory, is updated, not only the first.
                    var findcheckpoint = AnBiaoMenuList.SelectMany(m1 => m1?.二级目录 ?? Enumerable.Empty<CheckMenu2>())
                              .SelectMany(m2 => m2?.检测点 ?? Enumerable.Empty<CheckPoint>())
                              .Where(cp => cp != null && cp.NodeCode == nodecode);
                    if (findcheckpoint != null)
                    {
                        bool found = false;
                        //此版本查询完整，可用于击破检测点新增的情况
                        foreach (var Existingcp in findcheckpoint)
                        {
                            // 找到现有检测点并更新其信息
                             Existingcp.NodeInfo = GetBusinessValue(Existingcp, node.NodeValue);
                            found = true;
                        }

                        // found stays false only when the query yielded no point. The code is then
                        // kept by adding a new text-box point marked "激活" to the directory
                        // GetCataLogName picks for it.
                        if (!found)
                        {                            
                                // 该检测点不存在于现有菜单树中
                                // 获取目录名          
                                string cataloname = GetCataLogName(nodecode);
                                // 构造一个检测点对象
                                CheckPoint checkPoint = new CheckPoint();
                                checkPoint.NodeCode = nodecode;
                                // The "单选框" marker written by GetAnBiaoValue means no value, so
                                // the name alone is used. Otherwise the name gets the keyname, or
                                // the raw value when NodeValue is not NodeValues JSON.
                                if(node.NodeValue == "单选框")
                                {
                                    checkPoint.NodeName = node.NodeName;
                                }
                                else
                                {
                                    string nodeStr = "";
                                    try
                                    {
                                        nodeStr = JsonConvert.DeserializeObject<NodeValues>(node.NodeValue).keyname;
                                    }
                                    catch
                                    {
                                        nodeStr = node.NodeValue;
                                    }
                                    checkPoint.NodeName = node.NodeName + "：" + nodeStr;
                                }
                                checkPoint.NodeInfo = "激活";
                                checkPoint.IsRenGong = node.isRenGong;
                                checkPoint.Type = "文本框";

                                // 遍历 AnBiaoMenuList 以查找正确的目录
                                foreach (var m1 in AnBiaoMenuList)
                                {
                                    // 检查 m1.二级目录 是否为 null
                                    if (m1?.二级目录 != null)
                                    {
                                        // The point is added to every second level whose name
                                        // ordinally equals the catalog name, so the same object
                                        // can appear in more than one place.
                                        foreach (var m2 in m1.二级目录)
                                        {
                                            // 检查 m2.目录名 是否为 null
                                            if (m2?.目录名 != null && string.Equals(m2.目录名, cataloname, StringComparison.Ordinal))
                                            {
                                                // 如果 m2.检测点 为 null，则初始化它
                                                if (m2.检测点 == null)
                                                {
                                                    m2.检测点 = new List<CheckPoint>();
                                                }
                                                // 把构造的检测点添加到正确的目录下
                                                m2.检测点.Add(checkPoint);
                                            }
                                        }
                                    }
                                }                           
                        }
                    }

                }
                //搜集设置界面的检测点sitename
                if (!string.IsNullOrEmpty(site.sitename))
                {
                    // Site names are joined with a trailing slash, so sites "A" and "B" give
                    // "A/B/". The result is stored on the first menu entry, which needs the menu
                    // list to be non-empty.
                    sitename += site.sitename + "/";
                }
            }
            //把sitename写回设置检测点界面
            AnBiaoMenuList[0].sitename = sitename;
            var anbiaoformat = JSONHelper.JsonSerializer(AnBiaoMenuList);
            // The menu is encrypted before writing so that later reads through ABDecrypt, as in
            // GetStandardsJson and CheckIsNewFormat, can parse it.
            anbiaoformat = new EncryptService().ABEncrypt(anbiaoformat);
            File.WriteAllText(IniPath, anbiaoformat);
        }
        /// <summary>
        /// 解决以前生成检测点中，部分检测点与现在的不一样导致无法打开的问题
        /// </summary>
        /// <param name="Nodecode"></param>
        /// <returns></returns>
        private string AutoNodeCoude(string Nodecode)
        {
            // Maps the listed codes that carry an R or C suffix to their base code; for example,
            // both ZH10C and ZH10R become ZH10. Any other code is returned unchanged.
            switch (Nodecode)
            {
                case "BG03R":
                    Nodecode = "BG03";
                    break;
                case "ZH10C":
                    Nodecode = "ZH10";
                    break;
                case "BG11R":
                    Nodecode = "BG11";
                    break;
                case "ZN02R":
                    Nodecode = "ZN02";
                    break;
                case "BG13C":
                    Nodecode = "BG13";
                    break;
                case "ZH10R":
                    Nodecode = "ZH10";
                    break;
                case "ZN08R":
                    Nodecode = "ZN08";
                    break;
                case "BG15C":
                    Nodecode = "BG15";
                    break;
                case "ZH11R":
                    Nodecode = "ZH11";
                    break;
                case "ZN20R":
                    Nodecode = "ZN20";
                    break;
                case "BG16C":
                    Nodecode = "BG16";
                    break;
                case "ZH12R":
                    Nodecode = "ZH12";
                    break;
                case "ZN26R":
                    Nodecode = "ZN26";
                    break;
            }
            return Nodecode;
        }
        /// <summary>
        /// 基于检测点json里标注的type和每个检测点的值，拿到相应组件的值
        /// </summary>
        /// <param name="cp"></param>
        /// <returns></returns>
        private string GetBusinessValue(CheckPoint cp, string NodeValue)
        {
            // Works in the reverse direction of GetAnBiaoValue: builds, from a stored NodeValue,
            // the ';'-separated NodeInfo string that a point of the given Type expects. Types not
            // listed get "".
            string businessv = "";
            if (cp.Type == "文本框")
            {
                if (cp.NodeCode == "BG13" || cp.NodeCode == "BG50")
                {
                    // BG13 and BG50 with a real value become "单选框," plus the value, with ';'
                    // replaced by ','. An empty value or the "单选框" marker gives "几个标题,;", and
                    // other text boxes are simply "激活".
                    if (!string.IsNullOrEmpty(NodeValue) && NodeValue != "单选框")
                    {
                        businessv = "单选框," + NodeValue.Replace(';', ',') + ";";
                    }
                    else
                    {
                        businessv = "几个标题,;";
                    }

                }
                else
                {
                    businessv = "激活";
                }
            }
            else if (cp.Type == "单选框")
            {
                string keyname = "";
                try
                {
                    NodeValues values = Newtonsoft.Json.JsonConvert.DeserializeObject<NodeValues>(NodeValue);
                    keyname = values.keyname;
                    if (cp.NodeCode == "BG50C")
                    {
                        keyname = "投标";
                    }
                }
                catch
                {
                    keyname = NodeValue;
                }
                if (!string.IsNullOrEmpty(keyname))
                {
                    // The index is 1-based within the point's option list and is 0 when no option
                    // text matches case-insensitively, so options [A, B] with keyname "b" give
                    // "2;b;". BG50C always uses "投标" as the keyname.
                    var index = JsonConvert.DeserializeObject<List<CodeItem>>(cp.NodeValue)
                        .FindIndex(nv => nv != null && nv.codeText != null && nv.codeText.Equals(keyname, StringComparison.OrdinalIgnoreCase)) + 1;
                    businessv = index.ToString() + ";" + keyname + ";";
                }

            }
            else if (cp.Type == "pullcombox")
            {
                businessv = "";
                string s = "";
                string r = "";
                // Branch order matters, because the suffix test runs before the single_s test. The
                // output is label;code;text;, so for keyname "single_iA（从整体国民经济效益方面）" r is "A" and
                // the result is "single_i;single_i;A;". If no branch matches, the result is ";;;".
                if (NodeValue.Contains("（从整体国民经济效益方面）"))
                {
                    string node = "";
                    try
                    {
                        node = JsonConvert.DeserializeObject<NodeValues>(NodeValue).keyname;
                    }
                    catch
                    {
                        node = NodeValue;
                    }
                    r = node.Replace("single_i", "").Replace("（从整体国民经济效益方面）", "");
                    s = "single_i";
                    businessv = "single_i";

                }
                else if (NodeValue.Contains("single_s"))
                {
                    r = "single_s";
                    s = "single_s";
                    businessv = "（从个体企业效益方面）";
                }
                else if (NodeValue.Contains("（对投标方的评判）") || NodeValue.Contains("（对招标方的评判）"))
                {
                    // Either judging marker yields the same three fields.
                    r = "（对招标方的评判）";
                    s = "（对招标方的评判）";
                    businessv = "（对招标方的评判）";
                }
                else if (NodeValue.Contains("single_u"))
                {
                    string node = "";
                    try
                    {
                        node = JsonConvert.DeserializeObject<NodeValues>(NodeValue).keyname;
                    }
                    catch
                    {
                        node = NodeValue;
                    }
                    // single_u keeps the keyname minus its code as the text but writes single_s
                    // into the code field.
                    r = node.Replace("single_u", "");
                    s = "single_s";
                    businessv = "（从政府效益方面）";
                }

                businessv = businessv + ";" + s + ";" + r + ";";
            }
            else if (cp.Type == "text&pullcombox")
            {
                //利润有缺少的百分号字符串
                string node = "";
                try
                {
                    node = JsonConvert.DeserializeObject<NodeValues>(NodeValue).keyname;
                }
                catch
                {
                    node = NodeValue;
                }
                if (!string.IsNullOrEmpty(node))
                {
                    // Percent signs are removed, so "5%" is stored as "5;", which matches the
                    // number-only first field that GetAnBiaoValue reads.
                    businessv = node.Replace("%", "") + ";";
                }
            }
            else if (cp.Type == "text&combox")
            {
                string storename = "";
                string holderName = "";
                string node = "";
                try
                {
                    node = JsonConvert.DeserializeObject<NodeValues>(NodeValue).keyname;
                }
                catch
                {
                    node = NodeValue;
                }
                if (!string.IsNullOrEmpty(node))
                {
                    string[] pairs = node.Split('/');
                    // Only the part before the first '/' is used. Digits and '-' are stripped to
                    // get the unit text and the remainder is the number, so "12U" gives holderName
                    // "12" and storename "U". The index is 0-based in NodeUnit and -1 when absent,
                    // giving "12;0;U;" for a first-position unit.
                    storename = System.Text.RegularExpressions.Regex.Replace(pairs[0], @"[-\d]", "");
                    holderName = pairs[0].Replace(storename, "");
                    var idx = JsonConvert.DeserializeObject<List<CodeItem>>(cp.NodeUnit).FindIndex(nv => nv != null && nv.codeText != null && nv.codeText.Equals(storename, StringComparison.OrdinalIgnoreCase));
                    businessv = holderName + ";" + idx.ToString() + ";" + storename + ";";
                }
            }
            return businessv;
        }
        /// <summary>
        /// 获取检测点的目录名称
        /// </summary>
        /// <param name="NodeCode"></param>
        /// <returns></returns>
        private string GetCataLogName(string NodeCode)
        {
            // Picks a directory name from the first three characters of the code, so the code
            // needs at least three characters. For example, ZN20 gives 自拟项目二 and ZN45 gives 自拟项目一,
            // while a prefix not listed, such as ZH1 or BG0, gives 自拟项目三.
            string cataloname = "";
            //返回检测点的目录名
            switch (NodeCode.Substring(0, 3))
            {
                case "BG3":
                    cataloname = "投标文件信息";
                    if (NodeCode != "BG13" && NodeCode != "BG50") cataloname = "固化项目";
                    break;
                case "ZN9":
                    cataloname = "自拟项目";
                    break;
                case "ZN3":
                case "ZN4":
                case "ZN5":
                case "ZN6":
                case "ZN7":
                    cataloname = "自拟项目一";
                    break;
                case "ZN0":
                case "ZN1":
                case "ZN2":
                    cataloname = "自拟项目二";
                    break;
                default:
                    cataloname = "自拟项目三";
                    break;
            }
            return cataloname;
        }
        #endregion

    }
}
