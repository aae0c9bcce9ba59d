using RenmeTra.Bizlogic.Core.Entities;

namespace RenmeTra.Login.Service.Contracts
{
    /// <summary>
    /// Password login contract.
    /// </summary>
    public interface IPSWLoginService
    {
        /// <summary>
        /// 验证登录
        /// </summary>
        /// <param name="path">区域</param>
        /// <param name="UserName">用户名</param>
        /// <param name="Password">密码</param>
        /// <param name="PSWLoginIsCheckedProperty">密码登录 单选按钮</param>
        /// <param name="SoftwareAreaCode"></param>
        /// <param name="ErrorInfo"></param>
        /// <param name="u"></param>
        /// <returns></returns>
        bool DoPwdLogin(string UserName, string Password,
            bool PSWLoginIsCheckedProperty,
            string SoftwareAreaCode, string path, ref string ErrorInfo, ref TBTool_User u);
    }
}
