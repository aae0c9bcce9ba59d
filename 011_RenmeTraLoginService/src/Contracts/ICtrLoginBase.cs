using RenmeTra.Bizlogic.Core.Entities;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Login.Service.Models;
using RenmeTra.Login.Service.Services;
using RenmeTra.Skin.Contracts;
using Prism.Services.Dialogs;
using System.Runtime.CompilerServices;
using System.Windows;

namespace RenmeTra.Login.Service.Contracts
{
    /// <summary>
    /// Membership and usage checks, consumption and the membership prompt.
    /// </summary>
    public interface ICtrLoginBase
    {
        /// <summary>
        /// 判断用功能是否可以调用
        /// </summary>
        /// <param name="dialogService">弹框对象</param>
        /// <param name="CheckInfo">验证参数</param>
        /// <param name="Needconsume">是否需要消费</param>
        /// <param name="expanddesc">扩展描述</param>
        /// <returns></returns>
        bool CanUse(IDialogService dialogService, VipCheckModel CheckInfo = null, bool Needconsume = false, string expanddesc = "");

        /// <summary>
        /// Same check as the overload above. It also returns the project guid through isorno and
        /// whether access was granted through hasAccess.
        /// </summary>
        bool CanUse(IDialogService dialogService, ref string isorno, ref bool hasAccess, VipCheckModel CheckInfo = null, bool Needconsume = false, string expanddesc = "",string ClientGuid="");

        /// <summary>
        /// Membership variant of CanUse with the same ref outputs.
        /// </summary>
        bool CanUseVip(IDialogService dialogService, ref string isorno, ref bool hasAccess, VipCheckModel CheckInfo = null, bool Needconsume = false, string expanddesc = "", string ClientGuid = "");
        /// <summary>
        /// 功能使用后消费
        /// </summary>
        /// <param name="CheckInfo">验证参数</param>
        /// <param name="isorno">项目guid</param>
        /// <param name="filehash">文件guid</param>
        /// <returns></returns>
        bool Consume(VipCheckModel CheckInfo = null, string isorno = "", string filehash = "");
        /// <summary>
        /// 判断功能是否需要消费
        /// </summary>
        /// <param name="isorno">项目guid</param>
        /// <param name="filehash">文件guid</param>
        /// <param name="CheckInfo">验证参数</param>
        /// <returns></returns>
        bool isauthorized(string isorno = "", string filehash = "", string clientGuid="",VipCheckModel CheckInfo = null);
        /// <summary>
        /// 获取消费剩余
        /// </summary>
        /// <param name="Remainingquality"></param>
        /// <param name="remainingqualityo"></param>
        /// <param name="remainingqualityt"></param>
        /// <param name="CheckInfo"></param>
        /// <returns></returns>
        bool GetConsume(ref int Remainingquality,ref int remainingqualityo,ref int remainingqualityt, VipCheckModel CheckInfo = null);
        /// <summary>
        /// 会员引导
        /// </summary>
        /// <param name="dialogService"></param>
        /// <param name="CheckInfo"></param>
        /// <param name="expanddesc"></param>
        /// <returns></returns>
        bool ShowFunVipForm(IDialogService dialogService,VipCheckModel CheckInfo, string expanddesc="");
    }
}
