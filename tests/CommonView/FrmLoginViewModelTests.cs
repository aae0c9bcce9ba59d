using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Prism.Events;
using Prism.Services.Dialogs;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.CommonView.ViewModels;
using RenmeTra.Login.Service.Event;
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
        IDialogResult _closed;
        int _loginEvents;

        public FrmLoginViewModelTests(PlatformFixture f)
        {
            _f = f;
            AdvanceTBGlobalInfo.gUser = new TBTool_User();
            var events = new EventAggregator();
            events.GetEvent<LoginEvent>().Subscribe(() => _loginEvents++);
            var manage = new LoginManage(null);
            _vm = new FrmLoginViewModel(null, _messages, null, null, manage, new MobileLogin(manage), new PSWLogin(manage), events);
            _vm.path = Path.Combine(f.Dir, Guid.NewGuid().ToString("N") + "-uiset.ini");
            _vm.RequestClose += r => _closed = r;
        }

        [Fact]
        public void Sms_code_then_login_a_wrong_code_shows_the_servers_message_the_right_one_closes_with_the_user()
        {
            _vm.PhoneText = PlatformFixture.Phone;
            _vm.GetVCCodeCommand.Execute(null);
            Assert.Empty(_messages.Shown);
            Assert.False(_vm.IsVcodeButtonEnabled);
            Assert.Equal("已发送(60)", _vm.VcodeButtonText);
            string code = (string)JObject.Parse(_f.Admin("admin/smscode?phone=" + PlatformFixture.Phone))["custom"]["code"];

            _vm.VcodeText = code == "000000" ? "111111" : "000000";
            _vm.PhoneLoginCommand.Execute(null);
            Assert.Equal(new[] { "error:验证码错误" }, _messages.Shown);
            Assert.Null(_closed);
            Assert.Equal("登录/注册", _vm.LoginText);

            _vm.VcodeText = code;
            _vm.PhoneLoginCommand.Execute(null);
            Assert.Equal(ButtonResult.Yes, _closed.Result);
            Assert.Equal(PlatformFixture.UserGuid, _closed.Parameters.GetValue<TBTool_User>("TBTool_User").UserGuid);
            Assert.Equal(2, _loginEvents);
        }

        [Fact]
        public void Password_login_a_wrong_password_shows_the_servers_message_the_right_one_closes_with_the_user()
        {
            _vm.UserNameText = PlatformFixture.Phone;
            _vm.PSWText = "wrong";
            _vm.PSWLoginCommand.Execute(null);
            Assert.Equal(new[] { "error:登录失败，账号或密码错误！" }, _messages.Shown);
            Assert.Null(_closed);
            Assert.Equal("登  录", _vm.LoginText2);

            _vm.PSWText = PlatformFixture.Password;
            _vm.PSWLoginCommand.Execute(null);
            Assert.Equal(ButtonResult.Yes, _closed.Result);
            Assert.Equal("Zhang San", _closed.Parameters.GetValue<TBTool_User>("TBTool_User").UserName);
            Assert.Equal(2, _loginEvents);
        }

        [Theory]
        [InlineData("请输入手机号", "info:手机号不能为空！")]    // the placeholder TextBoxHelper writes into Text
        [InlineData("12800000000", "info:请输入正确的手机号！")]
        public void Sms_code_is_not_requested_for_an_empty_or_malformed_phone(string phone, string message)
        {
            _vm.PhoneText = phone;
            _vm.GetVCCodeCommand.Execute(null);

            Assert.Equal(new[] { message }, _messages.Shown);
            Assert.True(_vm.IsVcodeButtonEnabled);
            Assert.Contains("没有发给该手机的验证码", _f.Admin("admin/smscode?phone=" + phone));
        }

        [Fact]
        public void Close_ends_the_dialog_with_Yes_and_no_user()
        {
            ((System.Windows.Input.ICommand)_vm.CloseCommand).Execute(null);
            Assert.Equal(ButtonResult.Yes, _closed.Result);
            Assert.False(_closed.Parameters.ContainsKey("TBTool_User"));
        }
    }
}
