using System;
using System.Windows;

using System.Windows.Forms;

using CefSharp;
using CefSharp.Wpf;

namespace RenmeTra.FileShow.Ctl.ViewModels
{
    /// <summary>
    /// 浏览器键盘事件处理：F5刷新，F12开发者工具
    /// </summary>
    public class CEFKeyBoardHander : IKeyboardHandler
    {
        /// <summary>
        /// 注册键盘事件 执行
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        /// <param name="type"></param>
        /// <param name="windowsKeyCode"></param>
        /// <param name="nativeKeyCode"></param>
        /// <param name="modifiers"></param>
        /// <param name="isSystemKey"></param>
        /// <returns></returns>
        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            // Only key-up events are handled, so a held key fires once on release; Enum.IsDefined
            // guards the cast from codes that have no Keys member.
            if (type == KeyType.KeyUp && Enum.IsDefined(typeof(Keys), windowsKeyCode))
            {
                switch ((Keys)windowsKeyCode)
                {
                    case Keys.F5:
                        // The flags must equal ControlDown exactly, so Ctrl+Shift+F5 falls through
                        // to a normal reload; Reload(true) bypasses the cache.
                        if (modifiers == CefEventFlags.ControlDown)
                        {
                            browser.Reload(true);
                        }
                        else
                        {
                            browser.Reload(false);
                        }
                        break;

                    case Keys.F12:
                        browser.ShowDevTools();
                        break;

                    default:
                        break;
                }


            }

            // Returning false leaves the key to the browser and page, so F5 and F12 are not
            // swallowed here.
            return false;
        }

        /// <summary>
        /// 继承接口 IKeyboardHandler中的抽象 方法中间转换方法
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        /// <param name="type"></param>
        /// <param name="windowsKeyCode"></param>
        /// <param name="nativeKeyCode"></param>
        /// <param name="modifiers"></param>
        /// <param name="isSystemKey"></param>
        /// <param name="isKeyboardShortcut"></param>
        /// <returns></returns>
        public bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // Pre-key events are never intercepted, so every key reaches the page before
            // OnKeyEvent runs.
            return false;
        }
    }

}
