using System.Windows.Controls;

namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// 重磅推荐  浏览器统一管理服务
    /// 1、传递任务  传递参数到JS
    /// 2、获取任务
    /// 3、任务列表:执行完毕的事件、计时器等
    /// </summary>
    public interface IWebBrowserService
    {
        /// <summary>
        /// 文档  对应到浏览器
        /// </summary>
        object Document { get; }
        /// <summary>
        /// 同一个实例必须SetInstance一次，多个不行，用于存储webBrowser对象
        /// </summary>
        /// <param name="webBrowser"></param>
        void SetInstance(WebBrowser webBrowser);

        /// <summary>
        /// 通用工具类
        /// （例如：触发资质的js代码执行、保证：调用的时候必须是在加载完成后   ）
        /// </summary>
        /// <param name="scriptName">js方法名</param>
        /// <param name="args">参数</param>
        void InvokeScript(string scriptName, params object[] args);
    }
}
