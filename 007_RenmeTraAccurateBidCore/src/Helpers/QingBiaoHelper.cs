using Alvorio.QB.QingBiaoModel;

namespace RenmeTra.AccurateBid.Core.Helpers
{
    /// <summary>
    /// 清标公共方法（RenmeTra.Bizlogic.Helper.QingBiaoCommonHelper）；初始化失败时返回错误信息，由调用方处理
    /// </summary>
    public class QingBiaoHelper : RenmeTra.Bizlogic.Helper.QingBiaoCommonHelper
    {
        public static new string QBInit()
        {
            ReturnInfo qbRetInfo = GlobalQingBiao.InitQingBiao();
            return qbRetInfo.isSuccess ? "" : qbRetInfo.msg;
        }
    }
}
