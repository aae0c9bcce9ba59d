/*
 * Acts as the bridge object that page script calls into. Each public method forwards a request
 * from the page to a host-side subscriber through an event or delegate, usually handing the
 * payload over as the event's sender with null EventArgs. Methods whose delegate returns a value
 * pass that result back to the page, and fall back to null or an empty string when nothing is
 * subscribed. A few methods work on shared state directly: they read or update the global user in
 * AdvanceTBGlobalInfo, or query the CA proxy on the assigned TBContext, which must be set before
 * GetCAInfo is called.
 */
using CefSharp;
using CefSharp.Wpf;
using RenmeTra.Bizlogic.@global;
using System;
using System.Collections.Generic;
using System.Windows;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.Common;
using System.Windows.Forms;

namespace RenmeTra.WebShow.Ctl.EntityPro
{
    /// <summary>
    /// COM visibility is what lets WebView2 expose an instance through AddHostObjectToScript, as
    /// CtrBrowserViewModel does.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class JsEvents
    {


        #region SetValue
        /// <summary>
        /// Supplies the CA proxy and CA context that GetCAInfo reads;
        /// CtrBrowserViewModel.LoadJsEvent assigns it before the object is exposed to the page.
        /// </summary>
        public TBContext TBContext;
        /// <summary>
        /// ProxyEntity
        /// </summary>
        public CaCerInfo CAInfo;
        /// <summary>
        /// start
        /// </summary>
        public event EventHandler<EventArgs> ReadCA;
        /// <summary>
        /// Every EventHandler event here is raised with the page's payload in the sender argument
        /// (a string or the raw script value) and null EventArgs, so subscribers must read sender
        /// rather than e.
        /// </summary>
        public event EventHandler<EventArgs> DoCloseForm;
        public event EventHandler<EventArgs> DoOpenForm;
        public event EventHandler<EventArgs> DoOpenLogin;
        public event EventHandler<EventArgs> DoAddTab;
        public event EventHandler<EventArgs> DoGetSCK;
        public event EventHandler<EventArgs> DoCheckCAStatus;

        public event EventHandler<EventArgs> DoDownLoadSCK;
        public event EventHandler<EventArgs> DoWeiHuSCK;
        public event EventHandler<EventArgs> DoGetDW;
        public event EventHandler<EventArgs> DoGetResult;
        public event EventHandler<EventArgs> DoCopyText;
        public event EventHandler<EventArgs> DoGetRedirectUrl;
        public event Del.DelGetConfig DoGetConfig;

        public event JsFile.GetFileFileter DoGetFileFilter;

        public event JsFile.DoUploadFile DoUploadFile;

        public event JsFile.DoCheckCaInfo DoCheckCaInfo;
        #endregion

        #region delegate
        public void InitView()
        {
            if (ReadCA != null)
            {
                ReadCA(null, null);
            }
        }
        public void CloseForm()
        {
            if (DoCloseForm != null)
            {
                DoCloseForm(null, null);
            }
        }
        /// <summary>
        /// Packs both values into one string joined by ※, so a subscriber has to split on that
        /// mark; for example OpenForm("a.html", "Notice") raises DoOpenForm with "a.html※Notice".
        /// </summary>
        public void OpenForm(string Url, string Title)
        {
            string Req = Url + "※" + Title;
            if (DoOpenForm != null)
            {
                DoOpenForm(Req, null);
            }
        }
        /// <summary>
        /// Passes the script value through unconverted, while GetSCK converts its argument with
        /// ToString first.
        /// </summary>
        public void GetDW(object strDWJson)
        {
            if (DoGetDW != null)
            {
                DoGetDW(strDWJson, null);
            }
        }
        /// <summary>
        /// ToString runs before the subscriber check, so a null argument throws even when nothing
        /// is subscribed.
        /// </summary>
        public void GetSCK(object strSCKJson)
        {
            string req = strSCKJson.ToString();
            if (DoGetSCK != null)
            {
                DoGetSCK(req, null);
            }
        }
        public void GetRedirectUrl(object url)
        {
            string req = url.ToString();
            if (DoGetRedirectUrl != null)
            {
                DoGetRedirectUrl(req, null);
            }
        }

        public void DownLoadSCK(string strUrl)
        {
            string req = strUrl;
            if (DoDownLoadSCK != null)
            {
                DoDownLoadSCK(req, null);
            }
        }
        public void GoWeiHuSCK(string strUrl)
        {
            string req = strUrl;
            if (DoWeiHuSCK != null)
            {
                DoWeiHuSCK(req, null);
            }
        }
        /// <summary>
        /// Returns whatever the subscribed delegate produces, or null when none is attached;
        /// checkCaInfo below follows the same rule.
        /// </summary>
        public string getConfig()
        {
            if (DoGetConfig != null)
            {
                return DoGetConfig();
            }
            return null;
        }
        public object checkCaInfo()
        {
            if (DoCheckCaInfo != null)
            {
                return DoCheckCaInfo();
            }
            return null;
        }

        public void CheckCAStatus()
        {
            if (DoCheckCAStatus != null)
            {
                DoCheckCAStatus(null, null);
            }
        }
        /// <summary>
        /// Expects the argument to be a Dictionary&lt;string, Object&gt;, and any other type makes
        /// the cast throw. The global user is marked as logged in only when a non-empty userguid is
        /// present and the user is not already logged in, so an existing login is never
        /// overwritten.
        /// </summary>
        public void UpdateUserInfo(object data)
        {
            Dictionary<string, Object> dicprolist = (Dictionary<string, Object>)data;
            if (dicprolist.Count > 0)
            {
                if (dicprolist.ContainsKey("userguid"))
                {
                    if (!string.IsNullOrEmpty(dicprolist["userguid"].ToString()))
                    {
                        TBTool_User gUser = AdvanceTBGlobalInfo.gUser;
                        if (!gUser.IsLogin)
                        {
                            gUser.IsLogin = true;
                            gUser.UserGuid = dicprolist["userguid"].ToString();
                            gUser.LoginType = "bq";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Raises ReadCA before asking the context's proxy for the unit name and serial number.
        /// Success is judged by TBContext.CAContext.CertUnitName; when that is non-empty, all six
        /// fetched certificate fields are returned as a JSON string. An empty name, or any
        /// exception in the block, yields null to the page.
        /// </summary>
        public object GetCAInfo()
        {
            try
            {
                ReadCA(null, null);
                CAInfo = this.TBContext.ZtbCaExternalProxy.GetCertInfo("GetCertUnitName★GetCertSN", null);
                if (!string.IsNullOrEmpty(this.TBContext.CAContext.CertUnitName))
                {
                    Dictionary<Object, Object> dicprolist = new Dictionary<object, Object>();
                    dicprolist.Add("CertUnitName", CAInfo.CertUnitName);
                    dicprolist.Add("CertSN", CAInfo.CertSN);
                    dicprolist.Add("CertValidDate", CAInfo.CertValidDate);
                    dicprolist.Add("CertConext", CAInfo.CertConext);
                    dicprolist.Add("CertEncrypt", CAInfo.CertEncrypt);
                    dicprolist.Add("SignData", CAInfo.SignData);
                    return JSONHelper.JsonSerializer(dicprolist);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Raises DoOpenLogin synchronously, so the global user is read only after every subscriber
        /// has returned. The page gets UserName and UserGuid as JSON when logged in, otherwise
        /// null. Exceptions raised in the block, including one from raising the event with no
        /// subscriber, are swallowed and null is returned.
        /// </summary>
        public object OpenLogin()
        {
            try
            {
                DoOpenLogin(null, null);
                TBTool_User gUser = AdvanceTBGlobalInfo.gUser;
                if (gUser.IsLogin)
                {
                    Dictionary<Object, Object> dicprolist = new Dictionary<object, Object>();
                    dicprolist.Add("UserName", gUser.UserName);
                    dicprolist.Add("UserGuid", gUser.UserGuid);
                    return JSONHelper.JsonSerializer(dicprolist);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Always returns null; the URL reaches subscribers as the sender.
        /// </summary>
        public object openNewTab(string url)
        {
            if (DoAddTab != null)
            {
                DoAddTab(url, null);
            }
            return null;

        }
        /// <summary>
        /// Returns an empty string when nothing is subscribed, as doUploadFile does.
        /// </summary>
        public string getFileFilter(object FileType)
        {
            if (DoGetFileFilter != null)
            {
                return DoGetFileFilter(FileType.ToString());
            }
            return "";
        }

        /// <summary>
        /// Hands over the raw script value with a null browser argument, so a subscriber cannot
        /// rely on receiving the browser control here.
        /// </summary>
        public string doUploadFile(object FilePath)
        {
            if (DoUploadFile != null)
            {
                return DoUploadFile(FilePath, null);
            }
            return "";
        }

        public void copyText(object str)
        {
            if (DoCopyText != null)
            {
                DoCopyText(str.ToString(), null);
            }
        }

        public void getResult(object str)
        {
            if (DoGetResult != null)
            {
                DoGetResult(str.ToString(), null);
            }
        }
        #endregion
    }
}
