/*
 * Builds JavaScript command strings that drive an embedded PDF viewer through an `epTools` object,
 * and signs PDF files directly through EpSignatureApi. Both paths read shared settings from
 * BasicDB.Instance and TBContext.Instance. GetInitCmd resolves the sign mode with GetSignMode and
 * then emits either a single config or, when a switch mode is set, the mixed config from
 * GetSwitchSignConfig. SignByPos gets a signature value, works out positions (keyword search
 * through GetNeedSignPostion and ResetSignPosition, a keyword, or one fixed point on every page),
 * writes the signed stream to a temp file and copies it over the source. SetCtlType writes
 * TBContext.Instance.IsShowH5 and may reset BasicDB.Instance.PdfOpenType, which later calls read.
 */
using EpSignature.epsignature.api;
using EpSignature.epsignature.bean;
using EpSignature.epsignature.bean.req;
using EpSignature.epsignature.utils;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.global;
using RenmeTra.FileShow.Core.Contracts;
using RenmeTra.FileShow.Core.Models;
using RenmeTra.FileShow.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RenmeTra.FileShow.Core.Helper
{
    public class PDFShowHelper : IPDFShowHelper
    {
        /// <summary>
        /// Set by SignByPos, which resets it to 0 on entry. After a successful API call it holds
        /// the keyword-derived position count, 1 for a keyword sign, or the page count for a fixed
        /// position. It stays 0 when SignByPos returns early or the API throws.
        /// </summary>
        public int TotalSignCount = 0;

        /// <summary>
        /// 获得初始化控件调用的js
        /// </summary>
        /// <param name="CerSN"></param>
        /// <returns></returns>
        public virtual string GetInitCmd(string CerSN, string SignMode, string Name = "", bool keySignCon = false, bool isSmartSign = false)
        {
            // The caller's SignMode is only a fallback, because GetSignMode lets the configured
            // modes override it.
            SignMode = GetSignMode(SignMode);
            string actionurl = FileShowContext.PDFBaseUrl + "/common/doAction";

            // Any non-empty SwitchSignMode replaces the whole single config with the mixed one. On
            // that path SignMode, keySignCon and isSmartSign are ignored.
            if (!string.IsNullOrEmpty(BasicDB.Instance.SwitchSignMode))
            {
                return GetSwitchSignConfig(actionurl,CerSN, Name);
            }

            // PDFType prefers InitH5PdfOpenType when it is set, otherwise PdfOpenType. dognum is
            // the lowercased CerSN, so a null CerSN throws here.
            Dictionary<string, string> dicConfig = new Dictionary<string, string>()
            {
                { "iwebnetport", FileShowContext.PDFBasePort.ToString() },
                { "isCloseSignDiv", "false" },
                { "actionurl", actionurl },
                { "signMode", SignMode },
                { "catype", BasicDB.Instance.Bid_CAType.ToString() },
                { "PDFType", String.IsNullOrEmpty(BasicDB.Instance.InitH5PdfOpenType) ? BasicDB.Instance.PdfOpenType : BasicDB.Instance.InitH5PdfOpenType },
                { "LicenseKey", BasicDB.Instance.PdfDisplayCode },
                { "dognum", CerSN.ToLower() }
            };
            // Optional keys are only added when they have a value, so they are left out of the
            // JSON rather than sent empty.
            if (!string.IsNullOrEmpty(Name))
            {
                dicConfig["name"] = Name;
            }

            if (keySignCon)
            {
                dicConfig["keySignCon"] = "true";
            }

            if (!string.IsNullOrEmpty(BasicDB.Instance.InitKeyWord))
            {
                dicConfig["initkeyword"] = BasicDB.Instance.InitKeyWord;
            }

            // The two branches are complementary: exactly one of isSmartSign or isNewSign is
            // written to the config.
            if (isSmartSign)
            {
                dicConfig["isSmartSign"] = "true";
            }
            if (!isSmartSign)
            {
                dicConfig["isNewSign"] = BasicDB.Instance.isNewSign;
            }

            // The result is a single statement, for example
            // epTools.config({"iwebnetport":"8080",...});, for the viewer page to run.
            return "epTools.config(" + JSONHelper.JsonSerializer(dicConfig) + ");";
        }

        /// <summary>
        /// 获得打开文件调用的js
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public virtual string GetOpenFileCmd(string filePath)
        {
            // The path is first converted by NancyHelper.SwitchPath and then embedded as a
            // single-quoted JavaScript string literal.
            return "epTools.openFile('" + NancyHelper.SwitchPath(filePath, true) + "')";
        }

        /// <summary>
        /// 获得当前垂直滚动条的位置
        /// </summary>
        /// <returns></returns>
        public virtual string GetVScrollLocationCmd()
        {
            return "epTools.getCurrentPageIndex()";
        }

        /// <summary>
        /// 滚动垂直滚动条到某个位置
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual string GoToPagePosCmd(int index)
        {
            // The page number is sent as a quoted string: index 3 gives epTools.goToPage('3').
            return "epTools.goToPage('" + index.ToString() + "')";
        }

        /// <summary>
        /// 关闭当前文档
        /// </summary>
        /// <returns></returns>
        public virtual string CloseFile()
        {
            return "epTools.closeFile()";
        }

        /// <summary>
        /// 切换为混合模式签署
        /// </summary>
        /// <param name="CertSN"></param>
        /// <returns></returns>
        public virtual string GetSwitchSignConfig(string actionurl, string CertSN,string name)
        {
            // The first map is built from the main settings. Unlike GetInitCmd, its PDFType falls
            // back to OrgPdfOpenType rather than PdfOpenType.
            Dictionary<string, string> dic1 = new Dictionary<string, string>()
            {
                { "signMode", BasicDB.Instance.SignMode },
                { "catype", BasicDB.Instance.Bid_CAType.ToString() },
                { "actionurl", actionurl },
                { "LicenseKey", BasicDB.Instance.PdfDisplayCode },
                { "PDFType", String.IsNullOrEmpty(BasicDB.Instance.InitH5PdfOpenType) ? BasicDB.Instance.OrgPdfOpenType : BasicDB.Instance.InitH5PdfOpenType },
                { "iwebnetport", FileShowContext.PDFBasePort.ToString() }
            };

            // The second map is built from the BZT_* settings. It carries the certificate serial
            // as dognum without lowercasing, plus an empty userid.
            Dictionary<string, string> dic2 = new Dictionary<string, string>()
            {
                { "signMode", BasicDB.Instance.BZT_SignMode },
                { "actionurl", actionurl },
                { "dognum",  CertSN },
                { "catype", BasicDB.Instance.BZT_CAType.ToString()},
                { "PDFType", BasicDB.Instance.BZT_PdfOpenType },
                { "userid", "" }
            };

            if (!string.IsNullOrEmpty(name))
            {
                dic2["name"] = name;
            }

            // This map is added to the list only when SwitchSignMode is "2".
            Dictionary<string, string> longSignDic = new Dictionary<string, string>()
            {
                { "signMode", BasicDB.Instance.BZT_SignMode },
                { "actionurl", actionurl },
                { "dognum",  CertSN },
                { "userid", "" },
                { "changshachain", "true" }
            };

            // The order is dic1, then longSignDic if mode is "2", then dic2. Mode "2" gives three
            // entries; any other non-empty mode gives two.
            List<Dictionary<string, string>> mixConfigMaps = new List<Dictionary<string, string>>();
            mixConfigMaps.Add(dic1);
            if (BasicDB.Instance.SwitchSignMode == "2")
            {
                mixConfigMaps.Add(longSignDic);
            }
            mixConfigMaps.Add(dic2);

            //扫码状态下，顺序反转
            if (TBContext.Instance.IsScanCode)
            {
                // Reverse works in place. For mode "2" while scanning, the order becomes dic2,
                // longSignDic, dic1.
                mixConfigMaps.Reverse();
            }

            // The outer config always uses signMode "99". It is object-valued so the nested list
            // serializes as a JSON array under mixConfigMaps.
            Dictionary<string, object> dic = new Dictionary<string, object>()
            {
                { "actionurl", actionurl },
                { "signMode", "99" }
            };

            if (!string.IsNullOrEmpty(name))
            {
                dic["name"] = name;
            }

            dic["mixConfigMaps"] = mixConfigMaps;

            return "epTools.config(" + JSONHelper.JsonSerializer(dic) + ");";
        }

        /// <summary>
        /// 获得签章数量
        /// </summary>
        /// <returns></returns>
        public virtual string GetSignCountJS(string pdffilepath)
        {
            // pdffilepath is not part of the command; the count comes from the viewer that has the
            // document open.
            return "epTools.getSignCount()";
        }

        /// <summary>
        /// 拖动滚动条到指定位置
        /// </summary>
        /// <param name="page"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public virtual string PositionSign(int page, float x, float y, string pwd, string nSignatureIndex = "")
        {
            // pwd is quoted, while page, x, y and nSignatureIndex are inserted raw as JavaScript
            // expressions. Example: page 2, x 100, y 300, pwd "a" and index "1" give
            // epTools.positionSign(2,100,300,'a',1).
            return "epTools.positionSign(" + page + "," + x + "," + y + ",'" + pwd + "'," + nSignatureIndex + ")";
        }

        /// <summary>
        /// 隐藏签收按钮
        /// </summary>
        /// <returns></returns>
        public virtual string HideSignButton()
        {
            // Sends button index 33 with false through ShowToolBarButton.
            return ShowToolBarButton("33", "false");
        }

        /// <summary>
        /// 控制标注工具栏上的按钮显示（32,33）
        /// </summary>
        /// <param name="btnIndex"></param>
        /// <param name="isNeedSign"></param>
        /// <returns></returns>
        public string ShowToolBarButton(string btnIndex, string isNeedSign)
        {
            // Both arguments are inserted unquoted, so isNeedSign must be a JavaScript literal
            // such as "true" or "false".
            return "epTools.showToolBarButton(" + btnIndex + "," + isNeedSign + ")";
        }

        /// <summary>
        /// 设置是否可以删除印章
        /// </summary>
        /// <returns></returns>
        public string SetDeleteCombtainerHide()
        {
            return "epTools.setDeleteCombtainerHide(\"1\")";
        }

        /// <summary>
        /// 设置PDF签章后立即验章，防止被篡改
        /// </summary>
        /// <returns></returns>
        public virtual string SetNoVerifySign(bool IsSetNoVerifySign = true)
        {
            string str = IsSetNoVerifySign ? "true" : "false";
            // The flag is sent as the quoted string 'true' or 'false', not as a JavaScript
            // boolean.
            return "epTools.setNoVerifySign('" + str + "')";
        }

        /// <summary>
        /// 隐藏签章删除按钮
        /// </summary>
        /// <returns></returns>
        public virtual string SetDeleteContainersHide()//'弹出菜单上，定位章和删除章两个按钮不在菜单上显示
        {
            return "epTools.setDeleteContainerHide('1')";
        }

        /// <summary>
        /// 隐藏印章证书信息
        /// </summary>
        /// <returns></returns>
        public virtual string HiddenSignContent()
        {
            return "epTools.hiddenSignContent(true)";
        }

        /// <summary>
        /// 隐藏水印
        /// </summary>
        public virtual string HideLogo()
        {
            return "epTools.hideLog(true)";
        }

        #region MyRegion  HTML5使用接口

        /// <summary>
        /// H5方式访问地址，返回为空则不提供访问
        /// </summary>
        /// <returns></returns>
        public virtual string GetH5Address()
        {
            //获得H5的地址
            string strHtmlURL = BasicDB.Instance.ViewHtmlURL;
            if (String.IsNullOrEmpty(BasicDB.Instance.ViewHtmlURL))
            {
                // A configured ViewHtmlURL is the H5 page, as the pane opens it. The viewer's own
                // page is used when it is unset.
                strHtmlURL = string.Format("{0}/generic/web/viewer.html", FileShowContext.PDFBaseUrl);
            }
            return strHtmlURL;
        }

        /// <summary>
        /// H5访问地址的参数config
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public virtual string GetViewHtmlParams(Dictionary<string, string> dic)
        {
            // Only the FilePath key is read, and a missing key throws KeyNotFoundException.
            // Backslashes become slashes, and nothing is URL-encoded: "C:\a\b.pdf" gives
            // "?filepath=C:/a/b.pdf".
            string strP = "?filepath=" + dic["FilePath"].Replace("\\", "/");

            return strP;
        }

        /// <summary>
        /// 是否正在初始化中
        /// </summary>
        /// <returns></returns>
        public virtual bool IsOnInit()
        {
            // This class always returns false; the method is virtual, so a subclass can report its
            // own state.
            return false;
        }

        /// <summary>
        /// 设置控件类型，签章前需要判断一下
        /// </summary>
        /// <param name="FileType"></param>
        public virtual bool SetCtlType(string FileType, string ControlType = "")
        {
            //如果为空，则取默认的
            if (string.IsNullOrEmpty(ControlType))
            {
                // With no explicit control type, the current global PdfOpenType decides.
                ControlType = BasicDB.Instance.PdfOpenType;
            }
            //200 203 云打印控件
            if (IsCefPdfType(ControlType) || !String.IsNullOrEmpty(BasicDB.Instance.ViewHtmlURL) && ControlType.Equals(BasicDB.Instance.BZT_PdfOpenType))
            {
                // Reached when the type is a CEF type, or when ViewHtmlURL is set and the type
                // equals BZT_PdfOpenType (&& binds tighter than ||). FileType "1" turns H5 on. Any
                // other file type turns it off and also resets the global PdfOpenType to
                // OrgPdfOpenType, which GetSignMode, GetInitCmd and SignByPos read afterwards.
                if (FileType == "1")
                {
                    TBContext.Instance.IsShowH5 = true;
                }
                else
                {
                    BasicDB.Instance.PdfOpenType = BasicDB.Instance.OrgPdfOpenType;
                    TBContext.Instance.IsShowH5 = false;
                }
            }
            else
            {
                // Every other control type leaves H5 display off without touching PdfOpenType.
                TBContext.Instance.IsShowH5 = false;
            }

            // Returns the flag just written, so callers get the same value that later reads of
            // TBContext.Instance.IsShowH5 will see.
            return TBContext.Instance.IsShowH5;
        }

        public virtual bool IsCefPdfType(string currentPdfType)
        {
            // "195", "99" and any number from 200 to 299 count as CEF types; for example "203" is
            // true and "150" falls through. A code that is not one of the two literals must be
            // numeric, otherwise int.Parse throws FormatException.
            if (currentPdfType.Equals("195") || currentPdfType.Equals("99") || int.Parse(currentPdfType) >= 200 && int.Parse(currentPdfType) < 300)
            {
                return true;
            }

            // Otherwise the answer depends on the iWebNet mode flag of whichever configured type
            // (Org or BZT) the code matches.
            if (currentPdfType.Equals(BasicDB.Instance.OrgPdfOpenType) && BasicDB.Instance.OrgIWebNetMode ||
                currentPdfType.Equals(BasicDB.Instance.BZT_PdfOpenType) && BasicDB.Instance.BZT_IWebNetMode)
            {
                return true;
            }

            return false;
        }

        public virtual string GetSignMode(string signMode)
        {
            int pdfType;
            // TryParse lets a non-numeric PdfOpenType skip the 200–299 rule instead of throwing.
            if (int.TryParse(BasicDB.Instance.PdfOpenType, out pdfType))
            {
                if (pdfType >= 200 && pdfType < 300)
                {
                    signMode = "4";
                }
            }
            // Later assignments win. A PdfOpenType in 200–299 forces "4" over the caller's value,
            // then the configured mode overrides both: BZT_SignMode while scanning a code,
            // SignMode otherwise. Example: caller "2", PdfOpenType "203", SignMode empty, not
            // scanning gives "4". Anything still empty becomes "1".
            if (!string.IsNullOrEmpty(BasicDB.Instance.BZT_SignMode) && TBContext.Instance.IsScanCode)
            {
                signMode = BasicDB.Instance.BZT_SignMode;
            }

            if (!string.IsNullOrEmpty(BasicDB.Instance.SignMode) && !TBContext.Instance.IsScanCode)
            {
                signMode = BasicDB.Instance.SignMode;
            }

            if (String.IsNullOrEmpty(signMode))
                signMode = "1";

            return signMode;
        }

        /// <summary>
        /// 签署
        /// </summary>
        /// <param name="pdfpath"></param>
        /// <param name="signData"></param>
        /// <param name="signInfoList"></param>
        /// <param name="needPageRange"></param>
        /// <returns></returns>
        public string SignByPos(string pdfpath, string signData, List<BatchSignInfo> signInfoList, bool isSmartSign, bool needPageRange)
        {
            // Reset before any early return so a failed call never reports the previous call's
            // count.
            TotalSignCount = 0;
            if (string.IsNullOrEmpty(signData))
            {
                // With no signature supplied, the file's SM3 digest is base64-encoded and signed
                // by the CA context with an empty action.
                string degist = Convert.ToBase64String(PDFMergeUtil.degist4PDFSign(ComFunction.ConvertFileToByte(pdfpath), "SM3"));
                signData = TBContext.Instance.CAContext.EpSignData(degist, "");
            }
            if (string.IsNullOrEmpty(signData))
            {
                // The return convention is an empty string on success and message text on failure;
                // this message says the signature value could not be obtained.
                return "获取签名值失败！";
            }
            // GetSignMode is passed an empty mode, so only the configured settings or the "4"/"1"
            // defaults decide the signMode.
            Dictionary<string, object> dicConfig = new Dictionary<string, object>()
            {
                { "signMode", GetSignMode("")},
                { "PDFType", string.IsNullOrEmpty(BasicDB.Instance.InitH5PdfOpenType)?BasicDB.Instance.PdfOpenType: BasicDB.Instance.InitH5PdfOpenType},
                { "catype", BasicDB.Instance.Bid_CAType.ToString() }
            };

            string imgPath = "";
            string keyWord = "";
            string sealInfo = TBContext.Instance.CAContext.GetCertConext();
            int pageCount = ComFunction.GetPDFPages(pdfpath);
            DirectoryOpi.Exists(Environments.TemplateTmpPath, true);
            // Each call writes to a temp file with a fresh GUID name, so concurrent signings do
            // not share an output file.
            string tempPath = Environments.TemplateTmpPath + Guid.NewGuid().ToString() + ".pdf";
            MultiPageSignReq.Position posPos = null;
            List<MultiPageWithUnfxiedPosSignReq.Position> newPosPos = null;

            // Smart signing gathers keyword-based positions for every BatchSignInfo, concatenates
            // them, then moves overlapping seals apart with ResetSignPosition.
            if (isSmartSign)
            {
                newPosPos = new List<MultiPageWithUnfxiedPosSignReq.Position>();
                foreach (var item in signInfoList)
                {
                    List<MultiPageWithUnfxiedPosSignReq.Position> posList = GetNeedSignPostion(item, pdfpath, pageCount, needPageRange);
                    newPosPos = newPosPos.Concat(posList).ToList();
                }
                newPosPos = ResetSignPosition(newPosPos);
            }
            else
            {
                // These coordinates are only used when no sign info is given.
                float x = 450, y = 300;
                if (signInfoList == null)
                {
                    // With no sign info, the first image returned by GetSignImg is used. An empty
                    // result leaves imgPath empty.
                    foreach (var item in GetSignImg())
                    {
                        imgPath = item.Value;
                        break;
                    }
                }
                else
                {
                    // Only the first entry of the list is used on this path; later entries are
                    // ignored.
                    imgPath = signInfoList[0].SignImg;
                    x = signInfoList[0].PositionX;
                    y = signInfoList[0].PositionY;
                    keyWord = signInfoList[0].KeyWord;
                    dicConfig["imgwidth"] = signInfoList[0].ImgWidth;
                    dicConfig["imgheight"] = signInfoList[0].ImgHeight;
                }
                // Places the same x,y on every page from 1 to pageCount.
                posPos = GetDefaultPosition(x, y, pageCount);
            }

            System.IO.FileStream fs;
            try
            {
                // Dispatch order: smart positions if they were built, otherwise the first entry's
                // keyword, otherwise the fixed position on every page.
                if (newPosPos != null)
                {
                    fs = EpSignatureApi.pdfSignInfoByPosWithFileStream(pdfpath, signData, sealInfo, newPosPos, dicConfig);
                    TotalSignCount = newPosPos.Count;
                }
                else if (!string.IsNullOrEmpty(keyWord))
                {
                    fs = EpSignatureApi.pdfSignByKeywordWithFileStream(pdfpath, imgPath, signData, sealInfo, keyWord, dicConfig);
                    TotalSignCount = 1;
                }
                else
                {
                    fs = EpSignatureApi.pdfSignInfoByPosWithFileStream(pdfpath, imgPath, signData, sealInfo, posPos, dicConfig);
                    TotalSignCount = posPos.pages.Length;
                }
            }
            catch (Exception e)
            {
                // Any exception from the signing API is returned as its message, and
                // TotalSignCount stays 0.
                return e.Message;
            }

            // A null stream leaves the source file untouched, yet the method still returns the
            // empty success string.
            if (fs != null)
            {
                ComFunction.FileStreamToFile(fs, tempPath);
                // The original PDF is overwritten with the signed temp copy.
                System.IO.File.Copy(tempPath, pdfpath, true);
            }

            return "";
        }

        public MultiPageSignReq.Position GetDefaultPosition(float x, float y, int pageCount)
        {
            MultiPageSignReq.Position posPos = new MultiPageSignReq.Position();
            // Pages are 1-based: pageCount 3 gives [1,2,3], and pageCount 0 gives an empty array.
            int[] pageIndex = new int[pageCount];
            for (int i = 0; i < pageCount; i++)
            {
                pageIndex[i] = i + 1;
            }
            posPos.pages = pageIndex;
            posPos.x = x;
            posPos.y = y;
            return posPos;
        }

        public virtual List<MultiPageWithUnfxiedPosSignReq.Position> GetNeedSignPostion(BatchSignInfo signInfo, string pdfPath, int pageCount, bool needPageRange)
        {
            List<MultiPageWithUnfxiedPosSignReq.Position> posList = new List<MultiPageWithUnfxiedPosSignReq.Position>();
            // The keyword maps to type 1 or 2, or 0 for anything else. Type 0 makes
            // GetKeyWordByType return an empty list, so no positions are produced.
            int signType = GetSignTypeByKeyWord(signInfo.KeyWord);
            //1：公章  2：法人章 3：任意章
            List<string> keyWord = GetKeyWordByType(signType);
            if (keyWord.Count == 0)
            {
                return posList;
            }

            //获得关键字的位置
            string dataJson;
            // SmartSignPageRange is read as "start-end": "1-5" gives PageRange(1,5). A value
            // without two numeric parts throws.
            if (needPageRange && !string.IsNullOrEmpty(BasicDB.Instance.SmartSignPageRange))
            {
                List<string> pageRange = ComFunction.GetSplitList(BasicDB.Instance.SmartSignPageRange, '-');
                PageRange pageRangeObj = new PageRange(int.Parse(pageRange[0]), int.Parse(pageRange[1]));
                List<PageRange> PageRangeList = new List<PageRange>() { pageRangeObj };
                dataJson = EpSignatureApi.getKeyWordPositions(pdfPath, keyWord, PageRangeList);
            }
            else
            {
                dataJson = EpSignatureApi.getKeyWordPositions(pdfPath, keyWord);
            }
            if (string.IsNullOrEmpty(dataJson))
            {
                return posList;
            }

            // The JSON is read as
            // {"data":[{"positions":[{"page","x","y","pagewidth","pageheight"}]}]}, with each
            // field parsed from text.
            dynamic dynDict = JSONHelper.DeserializeObject<Dictionary<string, object>>(dataJson);
            List<object> pageList = JSONHelper.DeserializeObject<List<object>>(dynDict["data"].ToString());
            List<MultiPageWithUnfxiedPosSignReq.Position> tempList = new List<MultiPageWithUnfxiedPosSignReq.Position>();
            foreach (var item in pageList)
            {
                dynamic dynDictPos = JSONHelper.DeserializeObject<Dictionary<string, object>>(item.ToString());
                List<Dictionary<string, string>> signPositionList = JSONHelper.DeserializeObject<List<Dictionary<string, string>>>(dynDictPos["positions"].ToString());
                foreach (var signPos in signPositionList)
                {
                    MultiPageWithUnfxiedPosSignReq.Position pos = new MultiPageWithUnfxiedPosSignReq.Position();
                    pos.page = int.Parse(signPos["page"]);
                    pos.signimg = signInfo.SignImg;
                    pos.x = float.Parse(signPos["x"]);
                    pos.y = float.Parse(signPos["y"]);
                    pos.imgwidth = float.Parse(signInfo.ImgWidth);
                    pos.imgheight = float.Parse(signInfo.ImgHeight);
                    float pageWidth = float.Parse(signPos["pagewidth"]);
                    float pageHeight = float.Parse(signPos["pageheight"]);

                    // The && chain only applies when SmartSignType is "1". In that case a hit is
                    // kept only if it lies inside the page and is the first for that page and
                    // image. Any other SmartSignType keeps every hit, including repeats on one
                    // page and points outside the page.
                    if (tempList.Where(e => e.page.Equals(int.Parse(signPos["page"])) && e.signimg.Equals(signInfo.SignImg)).ToList().Count == 0
                        && pos.x >= 0 && pos.x <= pageWidth && pos.y >= 0 && pos.y <= pageHeight || BasicDB.Instance.SmartSignType != "1")
                    {
                        tempList.Add(pos);
                    }
                }
            }

            // For the official seal type, each page without a keyword hit gets a default position
            // at (100,400). With pageCount 3 and hits only on page 2, pages 1 and 3 get the
            // default.
            if (signType == 1)
            {
                int i = 1;
                while (i <= pageCount)
                {
                    if (tempList.Where(e => e.page == i).ToList().Count <= 0)
                    {
                        MultiPageWithUnfxiedPosSignReq.Position pos = new MultiPageWithUnfxiedPosSignReq.Position();
                        pos.page = i;
                        pos.signimg = signInfo.SignImg;
                        pos.x = 100;
                        pos.y = 400;
                        pos.imgwidth = float.Parse(signInfo.ImgWidth);
                        pos.imgheight = float.Parse(signInfo.ImgHeight);
                        tempList.Add(pos);
                    }
                    i++;
                }
            }

            //Sealinfo
            List<Dictionary<string, object>> sealInfoList =
                JSONHelper.DeserializeObject<List<Dictionary<string, object>>>(EpSignatureApi.getSignInfoList(pdfPath));

            // A new position is checked against the seals already in the PDF. If one on the same
            // page lies within 80 in both x and y, the new x becomes that seal's x minus 110 and y
            // is kept: existing x 300 and new x 340 give 190.
            foreach (var signPos in tempList)
            {
                float difference = 80;
                var exitSealSealitemList = sealInfoList.Where(e =>
                Math.Abs(float.Parse(JSONHelper.DeserializeObject<Dictionary<string, string>>(e["pos"].ToString())["x"]) - signPos.x) < difference &&
                Math.Abs(float.Parse(JSONHelper.DeserializeObject<Dictionary<string, string>>(e["pos"].ToString())["y"].ToString()) - signPos.y) < difference &&
                int.Parse(JSONHelper.DeserializeObject<Dictionary<string, string>>(e["pos"].ToString())["page"]) == signPos.page).ToList();

                if (exitSealSealitemList.Count > 0)
                {
                    signPos.x = float.Parse(JSONHelper.DeserializeObject<Dictionary<string, string>>(exitSealSealitemList[0]["pos"].ToString())["x"]) - 110;
                }

                posList.Add(signPos);
            }

            return posList;
        }

        public List<MultiPageWithUnfxiedPosSignReq.Position> ResetSignPosition(List<MultiPageWithUnfxiedPosSignReq.Position> posList)
        {
            List<int> officalPageList = new List<int>();
            List<MultiPageWithUnfxiedPosSignReq.Position> badPosList = new List<MultiPageWithUnfxiedPosSignReq.Position>();
            // Images taller than 100 are treated as the large seal and those up to 100 as the
            // small one. Each large seal is compared only with the first small seal on the same
            // page.
            foreach (MultiPageWithUnfxiedPosSignReq.Position officalPos in posList.Where(e => e.imgheight > 100).ToList())
            {
                var badList = posList.Where(e => e.imgheight <= 100 && e.page == officalPos.page).ToList();
                if (badList.Count == 0)
                {
                    continue;
                }

                var badPos = badList[0];
                // Overlap means the centre distance is below the average image height. A 160-high
                // seal at (200,300) and a 40-high one at (230,340) are 50 apart against an average
                // of 100, so they overlap.
                double dis = Math.Sqrt(Math.Pow(officalPos.x - badPos.x, 2) + Math.Pow(officalPos.y - badPos.y, 2));
                //印章图片的平均高度
                double average = ((float)officalPos.imgheight + (float)badPos.imgheight) / 2;

                if (dis < average)//公章和法人签章坐标重叠
                {
                    officalPageList.Add(officalPos.page);
                    badPosList.Add(officalPos);
                }
            }

            List<MultiPageWithUnfxiedPosSignReq.Position> newPosList = new List<MultiPageWithUnfxiedPosSignReq.Position>();
            foreach (var item in posList)
            {
                if (badPosList.Contains(item))
                {
                    if (item.imgheight > 100)
                    {
                        // Both coordinates of an overlapping large seal drop by half its height
                        // (160 gives −80 each). The objects are changed in place, and the returned
                        // list keeps every item in its original order.
                        item.x -= (float)item.imgheight / 2;
                        item.y -= (float)item.imgheight / 2;
                    }
                }
                newPosList.Add(item);
            }
            return newPosList;
        }

        /// <summary>
        /// 根据印章类型 获得关键字
        /// </summary>
        /// <param name="signType">
        /// 1:公章
        /// 2：法人章
        /// 3：任意
        /// </param>
        /// <returns></returns>
        public List<string> GetKeyWordByType(int signType)
        {
            List<string> keyWordList = new List<string>();
            // SmartSignKeyWord holds ';'-separated groups indexed by signType−1, with
            // ','-separated keywords inside a group, and it needs at least one ';'. Example:
            // "公司公章,盖章;法定代表人" gives [公司公章, 盖章] for type 1 and [法定代表人] for type 2.
            if (!BasicDB.Instance.SmartSignKeyWord.Contains(";"))
            {
                return keyWordList;
            }
            string[] keyWordArry = BasicDB.Instance.SmartSignKeyWord.Split(';');
            if (signType <= 0 || signType > keyWordArry.Length)
            {
                return keyWordList;
            }

            // Splitting on commas keeps empty entries, so "a," yields "a" and "".
            if (keyWordArry[signType - 1].Contains(","))
            {
                keyWordList = keyWordArry[signType - 1].Split(',').ToList();
            }
            else if (!string.IsNullOrEmpty(keyWordArry[signType - 1]))
            {
                keyWordList.Add(keyWordArry[signType - 1]);
            }

            //全角括号和半角括号的关键字都要探测
            var findBracket = keyWordList.Where(e => e.Contains("(") || e.Contains(")") || e.Contains("（") || e.Contains("）")).ToList();
            // Each keyword with any bracket gains four variants mixing half- and full-width
            // brackets. "A(B)" yields A(B), A（B), A(B）, A（B）, and Distinct then drops the repeats.
            foreach (var item in findBracket.ToList())
            {
                keyWordList.Add(item.Replace('（', '(').Replace('）', ')'));
                keyWordList.Add(item.Replace('(', '（').Replace('）', ')'));
                keyWordList.Add(item.Replace('（', '(').Replace(')', '）'));
                keyWordList.Add(item.Replace('(', '（').Replace(')', '）'));
            }
            return keyWordList.Distinct().ToList();
        }

        public int GetSignTypeByKeyWord(string keyWord)
        {
            // 公章 is tested first, so text containing both words returns 1. A null keyword throws.
            if (keyWord.Contains("公章")) return 1;

            if (keyWord.Contains("法人章")) return 2;

            return 0;
        }

        public Dictionary<string, string> GetPDFSignData(List<string> pdfList, string CurrentAcion = "")
        {
            var dic = new Dictionary<string, string>();
            if (pdfList.Count == 0)
            {
                return dic;
            }

            List<string> sha1DataList = new List<string>();
            foreach (string path in pdfList)
            {
                // Each file gets an SM3 digest in base64, and the whole batch is signed in a
                // single CA call.
                string sha1Data = Convert.ToBase64String(PDFMergeUtil.degist4PDFSign(ComFunction.ConvertFileToByte(path), "SM3"));
                sha1DataList.Add(sha1Data);
            }
            string[] signData = TBContext.Instance.CAContext.EpSignData(sha1DataList.ToArray(), CurrentAcion);

            int i = 0;
            // An empty result gives an empty dictionary. Otherwise results are paired with files
            // by index, so their order must match pdfList. A repeated path throws in Add, and
            // fewer results than files throws IndexOutOfRangeException.
            if (signData.Length == 0)
            {
                return dic;
            }

            foreach (var item in pdfList)
            {
                dic.Add(item, signData[i]);
                i++;
            }
            return dic;
        }

        public Dictionary<string, string> GetSignImg()
        {
            var dic = new Dictionary<string, string>();
            try
            {
                // The viewer's image list is fetched through WebNetBiz.RuninSTAThread.
                string imgStr = WebNetBiz.RuninSTAThread<string>(() =>
                {
                    return iWebContext.Instance.PDFBase.GetImgStr(0, BasicDB.Instance.PdfDisplayCode);
                });

                // Entries are separated by "|||", each as "name@@@value";
                // "A@@@c:/a.png|||B@@@c:/b.png" gives two entries. A missing "@@@" or a repeated
                // name throws into the empty catch, and entries already added are returned.
                if (imgStr.Contains("|||"))
                {
                    string[] nameStrs = imgStr.Split(new string[] { "|||" }, StringSplitOptions.None);
                    foreach (var item in nameStrs)
                    {
                        dic.Add(item.Split(new string[] { "@@@" }, StringSplitOptions.None)[0], item.Split(new string[] { "@@@" }, StringSplitOptions.None)[1]);
                    }
                }
                else
                {
                    dic.Add(imgStr.Split(new string[] { "@@@" }, StringSplitOptions.None)[0], imgStr.Split(new string[] { "@@@" }, StringSplitOptions.None)[1]);
                }
            }
            catch
            {
            }
            return dic;
        }

        public Dictionary<int, int> InspectSealCountByPage(string pdfPath)
        {
            // The next three methods pass straight through to EpSignatureApi for the given path.
            Dictionary<int, int> dicElement = EpSignatureApi.inspectSealCountByPage(pdfPath);
            return dicElement;
        }

        public string VerifyValidOfPDFSeal(string pdfPath)
        {
            return EpSignatureApi.verifyValidOfPDFSeal(pdfPath);
        }

        public string GetSignInfoList(string pdfPath)
        {
            return EpSignatureApi.getSignInfoList(pdfPath);
        }

        public virtual string GetRealSignedPDFPath(string filePath)
        {
            // Paths that do not start with "http" return an empty string.
            if (!filePath.StartsWith("http"))
            {
                return "";
            }

            try
            {
                int lastStart = filePath.LastIndexOf('/');
                int firstEnd = filePath.IndexOf('?');

                return filePath.Substring(lastStart + 1, firstEnd - lastStart - 1);
            }
            catch
            {
                return "";
            }
        }

        public bool IsInWorkSpace(string path)
        {
            path = path.Replace("\\", "/");
            // Backslashes are normalized before the case-sensitive prefix test against ROOT_PATH +
            // "/WorkSpace".
            return path.StartsWith(Environments.ROOT_PATH + "/WorkSpace");
        }
        #endregion
    }
}
