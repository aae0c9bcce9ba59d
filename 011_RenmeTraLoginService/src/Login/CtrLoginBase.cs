/*
 * Decides whether the current user may use a paid function, and drives the dialogs for confirming
 * use and for buying more. CanUse lets paid, non-beta users straight through and otherwise hands
 * off to CanUseVip. CanUseVip first asks Service_Unity whether this client is already authorized.
 * If not, it loops: it reads the remaining count through GetConsume, shows "ConsumeView" to
 * confirm, and opens the purchase page through ShowFunVipForm when the count is used up or the
 * user picks Retry. ShowFunVipForm and ShowconsumeForm build a query string from BasicDB settings
 * and the check model, then show it in "CtrBrowserView". The insurance type chosen in the dialog
 * returns through the isorno ref parameter.
 */
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.Bizlogic.Services;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Helper;
using RenmeTra.Login.Service.Models;
using RenmeTra.Skin;
using Alvorio.QB.QingBiaoCommon;
using AlvorioCaDotNet;
using AlvorioWinLib.Common;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Common;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using Cursors = System.Windows.Input.Cursors;
using Point = System.Drawing.Point;
using Service_Unity = RenmeTra.Login.Service.Services.Service_Unity;

namespace RenmeTra.Login.Service.Login
{
    public class CtrLoginBase : ICtrLoginBase
    {
        //需要授权验证方法
        public bool CanUse(IDialogService dialogService, VipCheckModel CheckInfo = null, bool Needconsume = false, string expanddesc = "")
        {
            // This overload throws away the isorno and hasAccess outputs, so a caller that needs
            // the choice made in the dialog must call the ref overload.
            string isorno = "0";
            bool hasAccess = false;
            return CanUse(dialogService,ref isorno, ref hasAccess,CheckInfo, Needconsume, expanddesc, "");
        }
        public bool CanUse(IDialogService dialogService, ref string isorno,ref bool hasAccess, VipCheckModel CheckInfo = null, bool Needconsume = false, string expanddesc = "", string ClientGuid = "")
        {
            try
            {
                // With no model given, every field is copied from the AuthenticationItem session
                // singleton, so the check runs for the logged-in user.
                if (CheckInfo == null)//参数赋值
                {
                    CheckInfo = new VipCheckModel();
                    CheckInfo.UserGuid = AuthenticationItem.Instance.UserGuid;
                    CheckInfo.ApplicationGuid = AuthenticationItem.Instance.ApplicationGuid;
                    CheckInfo.ZQGuid = AuthenticationItem.Instance.ZQGuid;
                    CheckInfo.XiaQuCode = AuthenticationItem.Instance.XiaQuCode;
                    CheckInfo.Prefectureno = AuthenticationItem.Instance.Prefectureno;
                    CheckInfo.DanWeiGuid = AuthenticationItem.Instance.DanWeiGuid;
                    CheckInfo.FunctionGuid = AuthenticationItem.Instance.FunctionGuid;
                }
                // Returns false before any server call or dialog when the session has no
                // application set.
                if (string.IsNullOrEmpty(AuthenticationItem.Instance.ApplicationGuid))
                {
                    return false;//获取为空的情况下
                }
                // IsVip "0" with IsBeta not "1" passes with no count check and no dialog. If IsVip
                // or IsBeta is null, ToLower throws and the catch below turns that into false.
                if(AuthenticationItem.Instance.IsVip.ToLower()=="0"//付费了
                   &&AuthenticationItem.Instance.IsBeta.ToLower()!="1"//不属于灰度
                    )
                {
                    return true;
                }
                if (CanUseVip(dialogService, ref isorno,ref hasAccess, CheckInfo, Needconsume, expanddesc, ClientGuid))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Has no try/catch of its own, so exceptions reach the caller unless it is entered through
        /// CanUse. Returns true when the client is already authorized or the user confirms use;
        /// returns false when the user declines or the purchase page does not end with Yes.
        /// </summary>
        public bool CanUseVip(IDialogService dialogService, ref string isorno,ref bool hasAccess, VipCheckModel CheckInfo = null, bool Needconsume = false, string expanddesc = "", string ClientGuid = "")
        {
            if (CheckInfo == null)//参数赋值
            {
                CheckInfo = new VipCheckModel()
                {
                    UserGuid = AuthenticationItem.Instance.UserGuid,
                    ApplicationGuid = AuthenticationItem.Instance.ApplicationGuid,
                    ZQGuid = AuthenticationItem.Instance.ZQGuid,
                    XiaQuCode = AuthenticationItem.Instance.XiaQuCode,
                    Prefectureno = AuthenticationItem.Instance.Prefectureno,
                    DanWeiGuid = AuthenticationItem.Instance.DanWeiGuid,
                    FunctionGuid = AuthenticationItem.Instance.FunctionGuid,
                };
            }
            // The client check runs only when a ClientGuid is passed. On success it sets hasAccess
            // and skips the counts and every dialog.
            if (!string.IsNullOrEmpty(ClientGuid))
            {
                //优先判断当前电脑客户端是否已经授权为本人，则不进行任何验证 
                Service_Unity ServiceUnity = new Service_Unity();
                string mgscode = ""; ;
                string mgs = "";
                if (ServiceUnity.isauthorized(CheckInfo.UserGuid, CheckInfo.UserGuid, CheckInfo.ApplicationGuid, CheckInfo.FunctionGuid, CheckInfo.Prefectureno, ref mgscode, ref mgs, ClientGuid))
                {
                    hasAccess = true;
                    return true;
                }
            }
            // The loop repeats only after the purchase page closes with Yes, so the count is read
            // again and a newly bought quota is shown on the next pass.
            while (true)
            {
                // Reset on every pass so the values from an earlier pass never reach the dialog.
                int residuetimes = 0;
                int remainingqualityo = 0;
                int remainingqualityt = 0;
                ButtonResult backinfo= ButtonResult.None;
                // No CheckInfo is passed here, so GetConsume fills its own model from the
                // AuthenticationItem session rather than using this method's CheckInfo.
                GetConsume(ref residuetimes,ref remainingqualityo,ref remainingqualityt);
                // A count of 0 or below means nothing is left. For example, a count of 0 opens the
                // purchase page: Yes restarts the loop, and any other result returns false.
                if (residuetimes <= 0)
                {
                    if (ShowFunVipForm(dialogService, CheckInfo, expanddesc))
                    {
                        continue;
                    }
                    return false;
                }
                //弹框显示次数并确认
                DialogParameters p = new DialogParameters
                {
                    { "ResidueTimes", residuetimes },
                    { "remainingqualityo", remainingqualityo },
                    { "remainingqualityt",remainingqualityt},
                };
                string insurancetype = "";
                // ShowDialog is modal, so the callback has already set backinfo and insurancetype
                // by the time the checks below read them.
                dialogService.ShowDialog("ConsumeView", p, callback => {
                    backinfo = callback.Result;
                    insurancetype = callback.Parameters.GetValue<string>("isorno");
                });
                // Retry from the confirmation dialog sends the user to the purchase page, then
                // back to a fresh count if the purchase ends with Yes.
                if (backinfo == ButtonResult.Retry)
                {
                    if (ShowFunVipForm(dialogService, CheckInfo, expanddesc))
                    {
                        continue;
                    }
                    return false;
                }
                else if (backinfo == ButtonResult.Yes)
                {
                    //标记在这
                    isorno = insurancetype;
                    return true;
                }
                // Any other result, such as No, Cancel or closing the window, ends the check with
                // false.
                return false;
            }
        }
        //检测方法
        bool IsAuthorized(IDialogService dialogService, VipCheckModel CheckInfo, bool Needconsume, ref bool isneedreturn,ref string isorno)
        {
            string mgscode = "";
            string mgs = "";
            bool cost = false;
            int residuetimes = 0;
            int remainingqualityo = 0;
            int remainingqualityt = 0;
            bool Isneedreturn = false;
            // returninfo starts true and only the final branch of the callback clears it, so the
            // Retry path also returns true; callers must read isneedreturn to tell it apart from a
            // confirmed Yes.
            bool returninfo = true;
            // Stays "0" unless the dialog closes with Yes, so isorno is "0" on every other path
            // that shows the dialog.
            string insurancetype = "0";
            if (Needconsume)
            {
                cost = GetConsume(ref residuetimes,ref remainingqualityo,ref remainingqualityt,CheckInfo);
                if (cost)
                {
                    //弹框显示次数并确认
                    DialogParameters p = new DialogParameters();
                    p.Add("ResidueTimes", residuetimes);
                    p.Add("remainingqualityo", remainingqualityo);
                    p.Add("remainingqualityt", remainingqualityt);
                    dialogService.ShowDialog("ConsumeView", p, callback => {
                        if (callback.Result == ButtonResult.Yes)
                        {
                            //标记在这
                            insurancetype = callback.Parameters.GetValue<string>("isorno");
                            returninfo = true;
                        }
                        else if (callback.Result == ButtonResult.Retry)
                        {
                            ShowFunVipForm(dialogService, CheckInfo);
                            Isneedreturn = true;
                        }
                        else
                        {
                            Isneedreturn = true;
                            returninfo = false;
                        }
                    });
                    isorno= insurancetype;
                    isneedreturn = Isneedreturn;
                    return returninfo;
                }
            }
            else
            {
                // The log lines around the call time the server round trip.
                Golobal.Log.Info("Startisauthorized:" + DateTime.Now.ToString("HH:mm:ss"));
                cost = new Service_Unity().isauthorized(CheckInfo.UserGuid, CheckInfo.UserGuid, CheckInfo.ApplicationGuid, CheckInfo.FunctionGuid, CheckInfo.Prefectureno, ref mgs, ref mgscode);
                Golobal.Log.Info("Startisauthorized:" + DateTime.Now.ToString("HH:mm:ss"));
            }
            return cost;
        }
        /// <summary>
        /// Returns true only when the purchase page closes with Yes. Cancel, None and any other
        /// result all return false, because retinfo starts false.
        /// </summary>
        public bool ShowFunVipForm(IDialogService dialogService, VipCheckModel CheckInfo,string expanddesc="")
        {
            string Title = "购买/续费";
            string viewAddress = BasicDB.Instance.BQ_FunVipUrl;
            string ProductGuid = BasicDB.Instance.BQ_ProductGuid;
            // With no purchase URL configured, the user sees an error and the result is false,
            // which ends CanUseVip's loop.
            if (string.IsNullOrEmpty(viewAddress))
            {
                MsgBox.ShowError("系统参数配置异常!");
                return false;
            }
            // Each parameter is added only when the configured URL does not already carry it
            // (matched case-insensitively). "?" starts the query and "&" joins later parts. For
            // example, a base of /buy with product P and prefecture Z becomes
            // /buy?productguid=P&prefectureguid=Z.
            if(!string.IsNullOrEmpty(ProductGuid)
              &&!viewAddress.ToLower().Contains("productguid=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&productguid=" + ProductGuid;
                }
                else
                {
                    viewAddress += "?productguid=" + ProductGuid;
                }
            }
            if (!string.IsNullOrEmpty(CheckInfo.ZQGuid)
              && !viewAddress.ToLower().Contains("prefectureguid=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&prefectureguid=" + CheckInfo.ZQGuid;
                }
                else
                {
                    viewAddress += "?prefectureguid=" + CheckInfo.ZQGuid;
                }
            }
            // Unlike the other parameters, platformquyu is added even when XiaQuCode is empty;
            // only the light edition (IfLightPro) leaves it out.
            if (!viewAddress.ToLower().Contains("platformquyu=")
               &&!BasicDB.Instance.IfLightPro
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&platformquyu=" + CheckInfo.XiaQuCode;
                }
                else
                {
                    viewAddress += "?platformquyu=" + CheckInfo.XiaQuCode;
                }
            }
            if (!viewAddress.ToLower().Contains("platformcode=")
               && !string.IsNullOrEmpty(CheckInfo.Prefectureno)
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&platformcode=" + CheckInfo.Prefectureno;
                }
                else
                {
                    viewAddress += "?platformcode=" + CheckInfo.Prefectureno;
                }
            }
            if (!string.IsNullOrEmpty(CheckInfo.ApplicationGuid)
              && !viewAddress.ToLower().Contains("applicationguid=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&applicationguid=" + CheckInfo.ApplicationGuid;
                }
                else
                {
                    viewAddress += "?applicationguid=" + CheckInfo.ApplicationGuid;
                }
            }
            if (!string.IsNullOrEmpty(CheckInfo.DanWeiGuid)
             && !viewAddress.ToLower().Contains("danweiguid=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&danweiguid=" + CheckInfo.DanWeiGuid;
                }
                else
                {
                    viewAddress += "?danweiguid=" + CheckInfo.DanWeiGuid;
                }
            }
            // Values are joined as they are, with no URL encoding, so expanddesc must already be
            // safe to place in a query string.
            if(!string.IsNullOrEmpty(expanddesc)
             && !viewAddress.ToLower().Contains("expanddesc=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&expanddesc=" + expanddesc;
                }
                else
                {
                    viewAddress += "?expanddesc=" + expanddesc;
                }
            }
            // isshowbaohan is added with no check for an existing copy in the URL.
            if (AuthenticationItem.Instance.Isshowbaohan)
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&isshowbaohan=1";
                }
                else
                {
                    viewAddress += "?isshowbaohan=1";
                }
            }
            // This check is case-sensitive, unlike the lowercase checks above, and always leaves
            // the URL carrying a winformtype value.
            if (!viewAddress.Contains("winformtype="))
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&winformtype=jsobj";
                }
                else
                {
                    viewAddress += "?winformtype=jsobj";
                }
            }
            Golobal.Log.Info("StartGetBQUrl:" + DateTime.Now.ToString("HH:mm:ss"));
            // The built address goes through Service_LoginPro.GetBQUrl together with the
            // prefecture and user, and the browser shows the address that call returns.
            viewAddress = new Service.Services.Service_LoginPro(new Dictionary<string, object>()).GetBQUrl(viewAddress,CheckInfo.Prefectureno,CheckInfo.UserGuid);
            DialogParameters parma = new DialogParameters();
            parma.Add("BrowserUrl", viewAddress);
            parma.Add("PageTitle", Title);
            parma.Add("PageWidth", "1300");
            parma.Add("PageHeight", "700");
            bool retinfo = false;
            Golobal.Log.Info("StartShowBuyurl:" + DateTime.Now.ToString("HH:mm:ss"));
            dialogService.ShowDialog("CtrBrowserView", parma, callback => {
                if (callback.Result == ButtonResult.Yes)
                {
                    retinfo = true;
                }
                if (callback.Result == ButtonResult.Cancel
                  || callback.Result == ButtonResult.None)
                {
                    retinfo = false;
                }
            });
            return retinfo;
        }
        #region 定义接口方法

        /// <summary>
        /// Uses the same paid, non-beta shortcut as CanUse, but without the empty-application check
        /// or a catch, so a null IsVip throws to the caller.
        /// </summary>
        public bool isauthorized(string isorno = "", string filehash = "", string clientGuid = "",VipCheckModel CheckInfo=null)
        {
            string mgs = "";
            string mgscode = "";
            if (CheckInfo == null)//参数赋值
            {
                CheckInfo = new VipCheckModel();
                CheckInfo.UserGuid = AuthenticationItem.Instance.UserGuid;
                CheckInfo.ApplicationGuid = AuthenticationItem.Instance.ApplicationGuid;
                CheckInfo.ZQGuid = AuthenticationItem.Instance.ZQGuid;
                CheckInfo.XiaQuCode = AuthenticationItem.Instance.XiaQuCode;
                CheckInfo.Prefectureno = AuthenticationItem.Instance.Prefectureno;
                CheckInfo.DanWeiGuid = AuthenticationItem.Instance.DanWeiGuid;
                CheckInfo.FunctionGuid = AuthenticationItem.Instance.FunctionGuid;
                var Phone = AuthenticationItem.Instance.Phone;
            }
            if (AuthenticationItem.Instance.IsVip.ToLower() == "0"//付费了
                 && AuthenticationItem.Instance.IsBeta.ToLower() != "1"//不属于灰度
                  )
            {
                return true;
            }
            // clientGuid, isorno and filehash are passed on unchanged, so the server decides using
            // the type chosen earlier in ConsumeView.
            return new Service_Unity().isauthorized(CheckInfo.UserGuid, CheckInfo.UserGuid, CheckInfo.ApplicationGuid, CheckInfo.FunctionGuid, CheckInfo.Prefectureno, ref mgscode, ref mgs, clientGuid, isorno, filehash);
        }
        public bool ShowconsumeForm(IDialogService dialogService, VipCheckModel CheckInfo)
        {
            string Title = "剩余次数";
            string viewAddress = BasicDB.Instance.BQ_Url;
            // The page path is appended before the empty check, which is why that check reads
            // BQ_Url itself rather than viewAddress.
            viewAddress += "/bqdesktop2/consume_singletimeofapp.html";
            if (string.IsNullOrEmpty(BasicDB.Instance.BQ_Url))
            {
                MsgBox.ShowError("系统参数配置异常!");
                return false;
            }
            // Builds the same style of query as ShowFunVipForm but adds userguid, and leaves out
            // productguid, expanddesc and isshowbaohan.
            if (!string.IsNullOrEmpty(CheckInfo.ZQGuid)
              && !viewAddress.ToLower().Contains("prefectureguid=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&prefectureguid=" + CheckInfo.ZQGuid;
                }
                else
                {
                    viewAddress += "?prefectureguid=" + CheckInfo.ZQGuid;
                }
            }
            if (!viewAddress.ToLower().Contains("platformquyu=")
               && !BasicDB.Instance.IfLightPro
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&platformquyu=" + CheckInfo.XiaQuCode;
                }
                else
                {
                    viewAddress += "?platformquyu=" + CheckInfo.XiaQuCode;
                }
            }
            if (!viewAddress.ToLower().Contains("platformcode=")
               && !string.IsNullOrEmpty(CheckInfo.Prefectureno)
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&platformcode=" + CheckInfo.Prefectureno;
                }
                else
                {
                    viewAddress += "?platformcode=" + CheckInfo.Prefectureno;
                }
            }
            if (!string.IsNullOrEmpty(CheckInfo.ApplicationGuid)
              && !viewAddress.ToLower().Contains("applicationguid=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&applicationguid=" + CheckInfo.ApplicationGuid;
                }
                else
                {
                    viewAddress += "?applicationguid=" + CheckInfo.ApplicationGuid;
                }
            }
            if (!string.IsNullOrEmpty(CheckInfo.DanWeiGuid)
             && !viewAddress.ToLower().Contains("danweiguid=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&danweiguid=" + CheckInfo.DanWeiGuid;
                }
                else
                {
                    viewAddress += "?danweiguid=" + CheckInfo.DanWeiGuid;
                }
            }
            if (!string.IsNullOrEmpty(CheckInfo.UserGuid)
             && !viewAddress.ToLower().Contains("userguid=")
            )
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&userguid=" + CheckInfo.UserGuid;
                }
                else
                {
                    viewAddress += "?userguid=" + CheckInfo.UserGuid;
                }
            }
            if (!viewAddress.Contains("winformtype="))
            {
                if (viewAddress.Contains("?"))
                {
                    viewAddress += "&winformtype=jsobj";
                }
                else
                {
                    viewAddress += "?winformtype=jsobj";
                }
            }

            viewAddress = new Service.Services.Service_LoginPro(new Dictionary<string, object>()).GetBQUrl(viewAddress, CheckInfo.Prefectureno, CheckInfo.UserGuid);
            // No page size is passed, unlike the purchase page, so the browser view's own default
            // size applies.
            DialogParameters parma = new DialogParameters();
            parma.Add("BrowserUrl", viewAddress);
            parma.Add("PageTitle", Title);
            bool retinfo = false;
            dialogService.ShowDialog("CtrBrowserView", parma, callback => {
                if (callback.Result == ButtonResult.Yes)
                {
                    retinfo = true;
                }
                if (callback.Result == ButtonResult.Cancel
                  || callback.Result == ButtonResult.None)
                {
                    retinfo = false;
                }
            });
            return retinfo;
        }
        /// <summary>
        /// Returns false when the count is zero or cannot be read; the three counts come back
        /// through the ref parameters.
        /// </summary>
        public bool GetConsume(ref int Remainingquality,ref int remainingqualityo,ref int remainingqualityt,VipCheckModel CheckInfo=null)
        {
            string mgs = "";
            string mgscode = "";
            // Outputs are cleared first, so a false result always leaves all three counts at 0.
            Remainingquality = 0;
            remainingqualityo = 0;
            remainingqualityt = 0;
            if (CheckInfo == null)//参数赋值
            {
                CheckInfo = new VipCheckModel();
                CheckInfo.UserGuid = AuthenticationItem.Instance.UserGuid;
                CheckInfo.ApplicationGuid = AuthenticationItem.Instance.ApplicationGuid;
                CheckInfo.ZQGuid = AuthenticationItem.Instance.ZQGuid;
                CheckInfo.XiaQuCode = AuthenticationItem.Instance.XiaQuCode;
                CheckInfo.Prefectureno = AuthenticationItem.Instance.Prefectureno;
                CheckInfo.DanWeiGuid = AuthenticationItem.Instance.DanWeiGuid;
                CheckInfo.FunctionGuid = AuthenticationItem.Instance.FunctionGuid;
                var Phone = AuthenticationItem.Instance.Phone;
            }
            Service_Unity ServiceUnity = new Service_Unity();
            Service_Unity.Remainingquality remainingquality = ServiceUnity.getremainingquality(CheckInfo.UserGuid, CheckInfo.FunctionGuid, ref mgscode, ref mgs);
            // The server returns counts as strings. Empty or non-numeric text parses to 0 and
            // returns false, but "-2" parses to -2 and returns true; CanUseVip's check of 0 or
            // below still treats that as nothing left.
            if (ConvertToInt(remainingquality.remainingquality) == 0)
            {
                return false;
            }
            Remainingquality = ConvertToInt(remainingquality.remainingquality);
            // Without a detail object, the two split counts stay at 0 while the total is still
            // returned.
            if (remainingquality.remainingqualitydetail != null)
            {
                remainingqualityo = ConvertToInt(remainingquality.remainingqualitydetail.remainingqualityo);
                remainingqualityt = ConvertToInt(remainingquality.remainingqualitydetail.remainingqualityt);
            }
            return true;
        }
        /// <summary>
        /// Parses with int.TryParse and falls back to 0 on failure. For example, "12" gives 12,
        /// while null, "", "abc" and "3.5" all give 0.
        /// </summary>
        public static int ConvertToInt(string input)
        {
            int result;

            // 尝试将字符串转换为整数
            if (int.TryParse(input, out result))
            {
                return result;
            }

            // 如果转换失败，返回0
            return 0;
        }

        /// <summary>
        /// Returns true only when the server accepts the consume call; a rejection or any exception
        /// gives false.
        /// </summary>
        public bool Consume(VipCheckModel CheckInfo = null, string isorno = "", string filehash = "")
        {
            try
            {
                string mgs = "";
                string mgscode = "";
                // The defaulted model sets no ClientGuid, so the consume call below gets whatever
                // default the model holds for it.
                if (CheckInfo == null)//参数赋值
                {
                    CheckInfo = new VipCheckModel();
                    CheckInfo.UserGuid = AuthenticationItem.Instance.UserGuid;
                    CheckInfo.ApplicationGuid = AuthenticationItem.Instance.ApplicationGuid;
                    CheckInfo.ZQGuid = AuthenticationItem.Instance.ZQGuid;
                    CheckInfo.XiaQuCode = AuthenticationItem.Instance.XiaQuCode;
                    CheckInfo.Prefectureno = AuthenticationItem.Instance.Prefectureno;
                    CheckInfo.DanWeiGuid = AuthenticationItem.Instance.DanWeiGuid;
                    CheckInfo.FunctionGuid = AuthenticationItem.Instance.FunctionGuid;
                    var Phone = AuthenticationItem.Instance.Phone;
                }
                Service_Unity ServiceUnity = new Service_Unity();
                if (!ServiceUnity.consume(CheckInfo.UserGuid, CheckInfo.UserGuid, CheckInfo.ClientGuid, CheckInfo.FunctionGuid, CheckInfo.Prefectureno, ref mgs, ref mgscode, isorno, filehash))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
