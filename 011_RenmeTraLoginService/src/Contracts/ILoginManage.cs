/*
 * Defines login-management operations: turning a TBTool_User into a string, producing a
 * TBFileCAContext for unified-authentication signing, and converting string content into a
 * System.Drawing Bitmap for unified authentication.
 */
using RenmeTra.Bizlogic.Core.Entities;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Login.Service.Services;
using AlvorioCaDotNet.TBFile;
using RenmeTra.Skin.Contracts;
using System.Drawing;
using System.Windows;

namespace RenmeTra.Login.Service.Contracts
{
    public interface ILoginManage
    {
        string D_UserInfo(TBTool_User u);

        /// <summary>
        /// 统一认证签名
        /// </summary>
        /// <returns></returns>
        TBFileCAContext GetCAContextRequest();

        /// <summary>
        /// 统一认证，转换图片
        /// </summary>
        /// <param name="strContent"></param>
        /// <returns></returns>
        Bitmap ConvertImage(string strContent);
    }
}
