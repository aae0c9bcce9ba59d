/*
 * Signing and seal modes with fixed integer codes, running in declaration order from NONE at 0 to
 * alvoRioCA at 9.
 */
namespace RenmeTra.Bizlogic.Core.Enums
{
    public enum EpCAModeType
    {
        NONE=0,
        /// <summary>
        /// CA模式电子印章
        /// </summary>
        CA=1,
        /// <summary>
        /// 数字认证业务印章
        /// </summary>
        EMPCA =2,
        CA_EMPCA=3,
        菁英锁 = 4,
        标证通 = 5,
        EPCA = 6,
        Mobile = 7,
        Both = 8,
        alvoRioCA = 9
    }
}
