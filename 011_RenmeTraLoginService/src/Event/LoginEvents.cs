using Prism.Events;

namespace RenmeTra.Login.Service.Event
{
    //定义登录事件
    public class LoginEvent : PubSubEvent
    {
    }
    //定义退出事件
    public class LoginOutEvent : PubSubEvent
    {
    }
}
