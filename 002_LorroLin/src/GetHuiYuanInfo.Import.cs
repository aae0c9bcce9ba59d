/*
 * Downloads the selected member's company information from a web service as XML and imports it,
 * section by section, into the project database while moving the progress bar from 5 to 100.
 * ImportMemberInfo reads the selected OneHyControl and builds the request through
 * GetAllQyInfoWebServiceParams. It runs the call through TaskAsynInvokeWebService, which polls on
 * the UI thread, and may also fetch server time and blockchain data. It then passes one
 * XmlDocument, company key, company code and DB to a fixed sequence of section importers.
 * GetExtProjectInfor pulls extra project fields afterwards, and GetIsChooseGuidlst builds
 * star-joined keys from a query.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using AlvorioWinLib.Common;
using AlvorioTBTool.Bizlogic;
using Alvorio.Data;
using System.Collections;
using System.Xml;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Common;
using DSkin;
using AlvorioTBTool.Bizlogic.Entities;
using System.Globalization;
using AlvorioCtlDSkin.Controls;
using System.Linq;

namespace LorroLin
{
    public partial class GetHuiYuanInfo : AlvorioTBTool.BaseForm
    {
        protected virtual void ImportMemberInfo()
        {
            //获取企业用户ID         
            string certsn = "";
            string changeDanwei = "";
            // Only the first selected control whose exact type is OneHyControl counts, so
            // subclasses are skipped. Its Tag becomes the login ID stored in UseLoginID and
            // DanWeType, and its hyName becomes DanWeiType_CN.
            foreach (Control c in panUserList.Controls)
            {
                if (c.GetType() == typeof(OneHyControl))
                {
                    OneHyControl ci = (OneHyControl)c;
                    if (ci.IsSelected)
                    {
                        certsn = ci.Tag.ToString();
                        changeDanwei = ci.hyName;
                        break;
                    }
                }
            }
            // When nothing is selected, the method returns before the view is disabled or the
            // database is touched.
            if (string.IsNullOrEmpty(certsn))
            {
                MsgBox.ShowWarning("没有选择相应的会员身份！");
                return;
            }
            SetViewStatus(false);
            TBContext_DoProcess("", 0, 100, 5);
            // The connection opened here is closed in the finally block on every exit from the
            // try, including the early returns.
            Alvorio.Data.DB db = base.TBContext.ProjectFileInfo.GetProjectDB();

            try
            {
                //得到验证码
                string strVolidata = ComFunction.GetValidateCode("靠我来找你，" + CertSN + LoginID + BiaoShuDogNum + "，保证数据安全");
                // DoEvents lets the form repaint after SetViewStatus(false) and the first progress
                // update, before the blocking calls start.
                Application.DoEvents();

                // The project row and CurrentProject are updated before the download, so they keep
                // the new identity even if a later step fails.
                base.TBContext.ProjectFileInfo.ExecuteNonQuery("Update   [Clt_Project] Set [UseLoginID]=@LoginID", new ParameterValue<string>(certsn));
                base.TBContext.ProjectFileInfo.CurrentProject.DanWeType = certsn;
                base.TBContext.ProjectFileInfo.CurrentProject.DanWeiType_CN = changeDanwei;
                
                //获取单位全部信息            
                CommonStructs.WebServiceParams webserviceParams = GetAllQyInfoWebServiceParams(strVolidata, certsn);
                // A null or DBNull result leaves strResult empty. XmlDocument.LoadXml then throws
                // on the empty string, and the general handler below catches it.
                object tempResulte = TaskAsynInvokeWebService(webserviceParams);
                //调用并返回
                string strResult = "";
                if (null != tempResulte && !Convert.IsDBNull(tempResulte))
                    strResult = tempResulte.ToString();
                // The validation code is masked in the log, while the certificate number and
                // selected login ID are written out.
                Log.Info("从" + base.TBContext.BasicDB.WebServiceIP + "成功获取验证码为：" + "******" + "证书号为：" + CertSN + "登录代理地址为" + certsn);

                //从直连ip获取到会员动态服务器时间
                DateTime dtNow = DateTime.MinValue;
                // Server time is fetched only when ShowZhiLiaoIP contains "http", in any case.
                // Otherwise dtNow stays DateTime.MinValue and reaches BackUpHuiYuanInfo with that
                // value. The call goes to WebServiceIP's DoMethod with no arguments.
                if (base.TBContext.BasicDB.ShowZhiLiaoIP.ToLower().Contains("http"))
                {
                    try
                    {
                        tempResulte = ComFunction.InvokeWebService(base.TBContext.BasicDB.WebServiceIP, "AlvorioWebBuilder.jtbWebService", "DoMethod", new string[0]);
                        Log.Info("GetSystemTime" + tempResulte?.ToString());
                        // A null result or unparsable text, which DateTime.Parse reads with the
                        // current culture, ends the whole import here after the view and progress
                        // are restored.
                        dtNow = DateTime.Parse(tempResulte.ToString());
                    }
                    catch (Exception ex)
                    {
                        MsgBox.ShowError("获取动态服务器时间失败！");
                        Log.Error("GetSystemTime" + ex.ToString());
                        SetViewStatus(true);
                        TBContext_DoProcess("", 0, 100, 100);
                        return;
                    }
                }

                XmlDocument xmldom = new XmlDocument();
                xmldom.LoadXml(strResult.ToString());

                TBContext_DoProcess("", 0, 100, 25);
                //更新地区信息
                string strQyName = GetNodeValue(xmldom.SelectSingleNode("//Root").ChildNodes[0], "AAB004").Split('★')[0];
                string strQyCode = GetNodeValue(xmldom.SelectSingleNode("//Root").ChildNodes[0], "AAB001");
                // An empty company name is reported as expired data or a missing account. In
                // scan-code mode MsgTips also gets an extra dictionary argument.
                if (string.IsNullOrEmpty(strQyName))
                {
                    if (!base.TBContext.IsScanCode)
                        new MsgTips("单位信息数据已经失效或者企业账号不存在，请联系后台技术人员。").ShowDialog();
                    else
                        new MsgTips("单位信息数据已经失效或者企业账号不存在，请联系后台技术人员。", new Dictionary<string, string>() { { "0", "duplicate-2" } }).ShowDialog();
                    TBContext_DoProcess("", 0, 100, 100);
                    SetViewStatus(true);
                    return;
                }
                if (base.TBContext.BasicDB.ShowZhiLiaoIP.ToLower().Contains("http"))
                {
                    // The download date is written as yyyy-MM-dd with the invariant culture, and
                    // only on the same "http" condition that set dtNow.
                    base.TBContext.ProjectFileInfo.ExecuteNonQuery("Update [Clt_Project] set   [DownLoadDataTime]='" + dtNow.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo) + "'", null);
                }
                //调用设置会员数据
                BackUpHuiYuanInfo(xmldom,dtNow);
                
                // This stays an empty document when no blockchain address is configured, and it is
                // read only under the same condition further down.
                XmlDocument xmldomBlockChain = new XmlDocument();
                if (!string.IsNullOrEmpty(base.TBContext.BasicDB.BlockChainIP))
                {
                    // The InputTime of the first record keys the blockchain request.
                    string InputTime = GetNodeValue(xmldom.SelectSingleNode("//Root").ChildNodes[0], "InputTime");
                    xmldomBlockChain = GetBlockChainResponse(InputTime);
                }
                
                // From here the company key is the name plus '★' plus the selected login ID from
                // DanWeType. For example, "ACME" with ID "7" becomes "ACME★7", and that key is
                // used as the file name and passed to every importer.
                strQyName = strQyName + "★" + base.TBContext.ProjectFileInfo.CurrentProject.DanWeType;

                if (base.TBContext.BasicDB.SendOutHyData)
                {
                    // The raw response is saved only when SendOutHyData is set, under
                    // TemplateHyDataPath with the combined key as file name.
                    xmldom.Save(base.TBContext.TemplateHyDataPath + strQyName +  ".xml");
                }
                // Every importer receives the same document, key, code and connection, and
                // progress advances by 5 between them. An exception in any one stops the rest and
                // goes to the general handler.
                QyXinYongInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 30);
                QyPMListInfo(xmldom, strQyName, strQyCode, db, "");

                TBContext_DoProcess("", 0, 100, 35);
                SaveXmlNodeRecords(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 40);
                QyRyListInfo(xmldom, strQyName, strQyCode, db, "");

                TBContext_DoProcess("", 0, 100, 45);
                AppendMemberRecords(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 50);
                // Performance records for three ministry categories come first from the main
                // response with flag false, and then from the blockchain response with flag true.
                AppendPerformanceRecords(xmldom, strQyName, strQyCode, "建设部", db,false);

                AppendPerformanceRecords(xmldom, strQyName, strQyCode, "交通部", db, false);

                AppendPerformanceRecords(xmldom, strQyName, strQyCode, "水利部", db, false);

                if (!string.IsNullOrEmpty(base.TBContext.BasicDB.BlockChainIP))
                {
                    AppendPerformanceRecords(xmldomBlockChain, strQyName, strQyCode, "建设部", db, true);

                    AppendPerformanceRecords(xmldomBlockChain, strQyName, strQyCode, "交通部", db, true);

                    AppendPerformanceRecords(xmldomBlockChain, strQyName, strQyCode, "水利部", db, true);
                }

                TBContext_DoProcess("", 0, 100, 55);
                QyCaiWuInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 60);
                QyXinYuInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 65);
                QySuSongInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 70);
                QyZaiJianXMInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 75);
                QyQiTaInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 80);
                SaveQualificationInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 85);
                QyQiTaZhengMingInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 90);
                QyOtherInfo(xmldom, strQyName, strQyCode, db);

                TBContext_DoProcess("", 0, 100, 95);
                ImportHuiYuanDataEx(xmldom, strQyName, strQyCode, db);
                
                TBContext_DoProcess("", 0, 100, 98);
                //接入项目投标文件系统获取项目扩展信息
                if (base.TBContext.BasicDB.TBFileUploadIP.ToLower().Contains("dyqcgweb"))
                {
                    GetExtProjectInfor(strVolidata);
                }
                //删除已上传报名文件数据
                var rows = base.TBContext.ProjectFileInfo.ExecuteDataView("SELECT SectionGuid ,FileID FROM Clt_ProjectFile WHERE (UploadFlag=1 or UploadFlag=-1)  AND FileState=1", null);
                foreach (System.Data.DataRowView dr in rows)
                {
                    base.TBContext.ProjectFileInfo.DeletePDF(dr["SectionGuid"].ToString(), dr["FileID"].ToString());
                }
                xmldom = null;

                TBContext_DoProcess("", 0, 100, 100);
                //更新左侧菜单项状态
                base.TBContext.ProjectFileInfo.ExecuteNonQuery("update Fs_File SET FileSate=0 WHERE FileGuid in (SELECT SectionGuid FROM Clt_ProjectFile WHERE (UploadFlag=1 or UploadFlag=-1) AND FileState=1)", null);
                // The step menu is updated so the sign-up PDF step reflects that its files were
                // removed.
                base.TBContext.ProjectFileInfo.UpdateStepMenuState("绘制PDF报名文件", false, true);
                MsgBox.ShowOK("单位信息获取完成！");
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Log.Error("单位信息下载失败!" , ex);
                MsgBox.ShowError("单位信息下载失败！");
            }
            catch (Exception ex)
            {
                Log.Error("单位信息下载失败!" , ex);
                MsgBox.ShowError("单位信息下载失败！");
                TBContext_DoProcess("", 0, 100, 100);
                SetViewStatus(true); 
            }
            finally
            {
                db.CloseConn();
            }
        }
        /// <summary>
        /// 发送WebService请求，获取某单位全部企业信息 
        /// </summary>
        protected virtual CommonStructs.WebServiceParams GetAllQyInfoWebServiceParams(string strVolidata, string DanWeiType)
        {
            CommonStructs.WebServiceParams webserviceParams = new CommonStructs.WebServiceParams();
            webserviceParams.wsdl = base.TBContext.BasicDB.WebServiceIP;
            webserviceParams.typeName = "AlvorioWebBuilder.jtbWebService";
            // When IsNeedCADogNum is "1", GetQyXinXi is called with the dog number. Otherwise the
            // configured method name is used, or GetAllQyAndRyInfo when that is empty, with
            // parameters from GetWebServiceParams. A null result from it falls back to the
            // six-value array.
            if (base.TBContext.BasicDB.IsNeedCADogNum == "1")
            {
                webserviceParams.methodName = "GetQyXinXi";
                webserviceParams.parameters = new string[] { strVolidata, "CA", "", BiaoShuDogNum, DanWeiType };
            }
            else
            {
                webserviceParams.methodName = string.IsNullOrEmpty(base.TBContext.BasicDB.GetAllQyFunName) ? "GetAllQyAndRyInfo" : base.TBContext.BasicDB.GetAllQyFunName;
                webserviceParams.parameters = GetWebServiceParams(webserviceParams.methodName, strVolidata, DanWeiType);
                if (webserviceParams.parameters == null)
                {
                    webserviceParams.parameters = new string[] { strVolidata, "CA", "", CertSN, LoginID, DanWeiType };
                }
            }
            return webserviceParams;
        }
        /// <summary>
        /// 用任务方式调用WebService
        /// </summary>
        /// <param name="webserviceParams">webservice调用参数</param>
        /// <returns>返回webservice的结果</returns>
        protected object TaskAsynInvokeWebService(CommonStructs.WebServiceParams webserviceParams)
        {
            // The service call runs on a pool thread while the UI thread keeps updating progress.
            System.Threading.Tasks.Task<object> t = System.Threading.Tasks.Task.Factory.StartNew<object>(() =>
            {
                return ComFunction.InvokeWebService(webserviceParams.wsdl, webserviceParams.typeName,
                    webserviceParams.methodName,
                   webserviceParams.parameters);
            });

            // The loop polls every 200 ms and sets progress to 5 + kk. kk goes 1 to 19 and resets
            // at 20, so progress cycles from 6 to 24. The tip label appears on the first reset,
            // after about 3.8 seconds, and stays visible. t.Result rethrows a failure as an
            // AggregateException.
            int kk = 1;
            while (!t.IsCompleted)
            {
                if (kk == 20)
                {
                    kk = 1;
                    if (!lblTipMsg.Visible)
                    {
                        lblTipMsg.Visible = true;
                    }
                }
                System.Threading.Thread.Sleep(200);
                TBContext_DoProcess("", 0, 100, 5 + kk);
                kk++;
            }
            return t.Result;
        }

        /// <summary>
        /// 获取项目投标文件系统扩展项目信息
        /// </summary>
        public virtual void GetExtProjectInfor(string strVolidata)
        {
            try
            {
                // The request carries the project's UseZBFileGuid. Each Root/Extras/ExtName2 node
                // is saved with its COLUMNNAME attribute as the key and its inner text as the
                // value.
                object tempResulte = ComFunction.InvokeWebService(base.TBContext.BasicDB.WebServiceIP, "AlvorioWebBuilder.jtbWebService", "GetExtProjectInfor", new string[] { strVolidata, "CA", "", CertSN, LoginID, base.TBContext.ProjectFileInfo.CurrentProject.UseZBFileGuid });
                //调用并返回
                string strResult = "";
                if (null != tempResulte && !Convert.IsDBNull(tempResulte))
                    strResult = tempResulte.ToString();
                XmlDocument xmldom = new XmlDocument();
                xmldom.LoadXml(strResult.ToString());
                foreach (XmlNode xx in xmldom.SelectNodes("//Root/Extras/ExtName2"))
                {
                    base.TBContext.ProjectFileInfo.SaveProjectExInfor(xx.Attributes["COLUMNNAME"].Value, xx.InnerText);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an empty reply, bad XML or a missing attribute, is logged
                // at debug level only.
                Log.Debug("GetExtProjectInfor" ,ex);
            }

        }

        //调用并返回用户已选择的主键ID
        public ArrayList GetIsChooseGuidlst(string Table, string Filed, string where, object param, Alvorio.Data.DB db)
        {
            // Filed is a comma-separated column list, and each row's values are joined with '★'
            // with the trailing one removed. Columns A,B with values 1 and 2 give "1★2", and null
            // values become empty parts.
            ArrayList lst = new ArrayList();

            foreach (DataRowView dr in db.ExecuteDataView("Select " + Filed + "   from " + Table + "  where  " + where, param))
            {
                string p = "";
                foreach (string pp in Filed.Split(','))
                {
                    p = p + dr[pp]?.ToString() + "★";
                }
                if (!string.IsNullOrEmpty(p))
                    p = p.Substring(0, p.Length - 1);

                lst.Add(p);
            }
            return lst;
        }

    }

}
