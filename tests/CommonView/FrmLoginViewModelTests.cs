using RenmeTra.CommonView.ViewModels;
using RenmeTra.Login.Service.Services;
using RenmeTra.Login.Service.Login;
using Tests.Login;
using Xunit;

namespace Tests.CommonView
{
    /// <summary>The login dialog ("FrmLoginView") driven through its commands against the platform stand-in.</summary>
    [Collection("Login")]
    public class FrmLoginViewModelTests
    {
        readonly PlatformFixture _f;
        readonly RecordingMsgBox _messages = new RecordingMsgBox();
        readonly FrmLoginViewModel _vm;

        public FrmLoginViewModelTests(PlatformFixture f)
        {
            _f = f;
            var manage = new LoginManage(null);
            _vm = new FrmLoginViewModel(null, _messages, null, null, manage, new MobileLogin(manage), null, null);
        }

        [Theory]
        [InlineData("请输入手机号", "info:手机号不能为空！")]    // the placeholder TextBoxHelper writes into Text
        [InlineData("12800000000", "info:请输入正确的手机号！")]
        public void Sms_code_is_not_requested_for_an_empty_or_malformed_phone(string phone, string message)
        {
            _vm.PhoneText = phone;
            _vm.GetVCCodeCommand.Execute(null);

            Assert.Equal(new[] { message }, _messages.Shown);
            // The button stays enabled, so the user can correct the number and try again.
            Assert.True(_vm.IsVcodeButtonEnabled);
            Assert.Contains("没有发给该手机的验证码", _f.Admin("admin/smscode?phone=" + phone));
        }
    }
}
