/*
 * Relays calls from page script to host-side handlers. Most methods just forward their argument as
 * the event sender with null EventArgs, so subscribers must cast the sender back to a string or
 * object. Methods that return a value call delegate-typed events instead, and give back null or an
 * empty string when nobody has subscribed. A few methods work with shared state: UpdateUserInfo
 * and OpenLogin read or set the global user's login, and GetCAInfo raises ReadCA before it fills
 * CAInfo through the TBContext proxy.
 */
using CefSharp.Wpf;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.@global;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Alvorio.QB;
using RenmeTra.Bizlogic.Exception;
using RenmeTra.Bizlogic.Core.Entities.WorkFlowModels;
using System.Windows.Forms;
using RenmeTra.Login.Service.Views;
using RenmeTra.Bizlogic.Core;
using System.Windows.Threading;

namespace RenmeTra.CommonView.EntityPro
{
    [ComVisible(true)]
    public class JsEvents
    {
        /// <summary>
        /// GetCAInfo dereferences this, so it has to be assigned first; otherwise that call ends in
        /// its catch and returns null.
        /// </summary>
        public TBContext TBContext;
        /// <summary>
        /// Each GetCAInfo call overwrites this, so it keeps the most recent certificate read.
        /// </summary>
        public CaCerInfo CAInfo;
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
        /// <summary>
        /// If several handlers subscribe, getConfig returns only the last handler's result, as with
        /// any multicast delegate.
        /// </summary>
        public event Del.DelGetConfig DoGetConfig;
        public event JsFile.GetFileFileter DoGetFileFilter;

        public event JsFile.DoUploadFile DoUploadFile;

        public event JsFile.DoCheckCaInfo DoCheckCaInfo;

        public event EventHandler<EventArgs> ReadCA;

        public void InitView()
        {
            if (this.ReadCA != null)
            {
                this.ReadCA(null, null);
            }
        }


        //关闭当前窗口
        public void CloseForm()
        {
            if (this.DoCloseForm != null)
            {
                this.DoCloseForm(null, null);
            }
        }

        //打开窗口
        public void OpenForm(string Url, string Title)
        {

            // Both values travel as one sender string joined by "※", and the handler has to split
            // on that same character. For example, "a.html" and "Home" become "a.html※Home".
            string strUrlAndTitle = Url + "※" + Title;
            if (this.DoOpenForm != null)
            {
                this.DoOpenForm(strUrlAndTitle, null); 
            }
        }


        //获取单位人员字典
        public void GetDW(object strDWJson)
        {
            if (this.DoGetDW != null)
            {
                this.DoGetDW(strDWJson, null);
            }
        }

        //获取SCK信息
        public void GetSCK(object strSCKJson)
        {
            // ToString runs before the subscriber check, so a null argument throws even when
            // nothing is subscribed.
            string result = strSCKJson.ToString();
            if (this.DoGetSCK != null)
            {
                this.DoGetSCK(result, null);
            }
        }


        //跳转form
        public void GetRedirectUrl(object url)
        {
            // Like GetSCK, this converts the argument to a string before checking for a
            // subscriber.
            string result = url.ToString();
            if (this.DoGetRedirectUrl != null)
            {
                this.DoGetRedirectUrl(result, null);
            }
        }

        public void DownLoadSCK(string strUrl)
        {
            string uri = strUrl;
            if (this.DoDownLoadSCK != null)
            {
                this.DoDownLoadSCK(uri, null);
            }
        }

        public void GoWeiHuSCK(string strUrl)
        {
            string uri = strUrl;
            if (this.DoWeiHuSCK != null)
            {
                this.DoWeiHuSCK(uri, null);
            }
        }

        public string getConfig()
        {
            if (this.DoGetConfig != null)
            {
                return this.DoGetConfig();
            }
            else
            {
                // Script receives null when the host has not supplied a config provider.
                return null;
            }

        }

        //获取证书信息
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

            if (this.DoCheckCAStatus != null)
            {
                this.DoCheckCAStatus(null, null);
            }
        }

        public void UpdateUserInfo(object data)
        {
            // The cast has no guard or catch, so any argument that is not this dictionary type
            // throws to the caller.
            Dictionary<string, object> result = (Dictionary<string, object>)data;
            if (result.Count > 0)
            {
                if (result.ContainsKey("userguid") && !string.IsNullOrEmpty(result["userguid"].ToString()))
                {
                    TBTool_User tbtool_user = AdvanceTBGlobalInfo.gUser;
                    // An existing login is never overwritten; the page's user id is adopted only
                    // while nobody is logged in, and it is tagged with login type "bq".
                    if (!tbtool_user.IsLogin)
                    {
                        tbtool_user.IsLogin = true;
                        tbtool_user.UserGuid = result["userguid"].ToString();
                        tbtool_user.LoginType = "bq";
                    }
                }
            }
        }

        //获取CA信息
        public object GetCAInfo()
        {
            try
            {
                // ReadCA is raised first so a subscriber can refresh the CA state before the
                // certificate is read. Without a subscriber this throws, and the catch returns
                // null.
                this.ReadCA(null, null);
                this.CAInfo = TBContext.ZtbCaExternalProxy.GetCertInfo("GetCertUnitName★GetCertSN", null);
                // JSON is returned only when the context's unit name is non-empty; otherwise the
                // result is null, as it is for any exception.
                if (!string.IsNullOrEmpty(this.TBContext.CAContext.CertUnitName))
                {
                    return JSONHelper.JsonSerializer(new Dictionary<object, object>()
                    {
                        {"CertUnitName",CAInfo.CertUnitName},
                        {"CertSN",CAInfo.CertSN},
                        {"CertValidDate",CAInfo.CertValidDate},
                        {"CertConext",CAInfo.CertConext},
                        {"CertEncrypt",CAInfo.CertEncrypt},
                        {"SignData",CAInfo.SignData}

                    });
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        //打开登录
        public object OpenLogin()
        {
            try
            {
                DoOpenLogin(null, null);
                // Login state is read right after the handler returns, so only a login that
                // completes inside the handler is reported back.
                if (AdvanceTBGlobalInfo.gUser.IsLogin)
                {
                    return JSONHelper.JsonSerializer(new Dictionary<object, object>()
                    {
                        {"UserName",AdvanceTBGlobalInfo.gUser.UserName},
                        {"UserGuid",AdvanceTBGlobalInfo.gUser.UserGuid}
                    });
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        //新建标签页
        public object openNewTab(string url)
        {
            if (this.DoAddTab != null)
            {
                this.DoAddTab(url, null);
            }
            // This always returns null, whether or not a tab handler exists.
            return null;
        }

        //获取文档筛选器
        public string getFileFilter(object FileType)
        {
            if (DoGetFileFilter != null)
            {
                // FileType is converted to a string before the lookup. Script gets an empty string
                // when no handler exists.
                return this.DoGetFileFilter(FileType.ToString());
            }

            return "";
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public string doUploadFile(object FilePath)
        {
            if (DoUploadFile != null)
            {
                // The browser argument is passed as null, so upload handlers cannot rely on it.
                return this.DoUploadFile(FilePath, null);
            }
            return "";
        }

        public void copyText(object str)
        {

            if (DoCopyText != null)
            {
                // The text reaches the handler as the sender string.
                this.DoCopyText(str.ToString(), null);
            }
        }

        public void getResult(object str)
        {

            if (DoGetResult != null)
            {
                // As in copyText, the result is stringified and passed as the sender.
                this.DoGetResult(str.ToString(), null);
            }
        }

    }


}
