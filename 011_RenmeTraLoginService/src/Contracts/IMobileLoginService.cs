using RenmeTra.Bizlogic.Core.Entities;

namespace RenmeTra.Login.Service.Contracts
{
    /// <summary>
    /// SMS login: sends a code, then logs in with it.
    /// </summary>
    public interface IMobileLoginService
    {
        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="TextPhone"></param>
        /// <param name="ErrorInfo"></param>
        /// <returns></returns>
        bool GetSms(string TextPhone, ref string ErrorInfo);
        /// <summary>
        /// 短信登录
        /// </summary>
        /// <param name="PhoneText"></param>
        /// <param name="VcodeText"></param>
        /// <param name="IsPhoneCheckedProperty"></param>
        /// <param name="SoftwareAreaCode"></param>
        /// <param name="path"></param>
        /// <param name="ErrorInfo"></param>
        /// <param name="u"></param>
        /// <returns></returns>
        bool DoSmsLogin(string PhoneText, string VcodeText, bool IsPhoneCheckedProperty,
            string SoftwareAreaCode, string path, ref string ErrorInfo, ref TBTool_User u);
    }
}
