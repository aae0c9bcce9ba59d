/*
 * Defines one operation that fills a caller's TBContext with platform integration information and
 * receives an IMsgBoxService; the ref parameter lets an implementation replace the context
 * instance.
 */
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Skin.Contracts;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Login.Service.Services;

namespace RenmeTra.Login.Service.Contracts
{
    public interface IPlatformInfoService
    {
        /// <summary>
        /// 获取平台集成信息
        /// </summary>
        /// <param name="_tbcontext"></param>
        void GetPlatformInfo(ref TBContext _tbcontext,IMsgBoxService msgBoxService);
    }
}
