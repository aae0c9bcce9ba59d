/*
 * Provides CefSharp handlers that suppress the page context menu and add F5 reload and F12
 * developer tools on key release.
 */
using CefSharp;
using System;

namespace RenmeTra.WebShow.Ctl.ViewModels
{
    class MenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            // Emptying the model before the menu is built leaves nothing to show, so a right-click
            // opens no menu.
            model.Clear();
        }

        public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            return false;
        }

        public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {

        }

        /// <summary>
        /// Returning false keeps the default menu handling, which now works on an empty model.
        /// </summary>
        public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            return false;
        }
    }
    public class CEFKeyBoardHander : IKeyboardHandler
    {
        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            // Acts on key release only; Enum.IsDefined skips codes that have no named Keys member
            // before the cast.
            if (type == KeyType.KeyUp)
            {
                if (Enum.IsDefined(typeof(System.Windows.Forms.Keys), windowsKeyCode))
                {
                    System.Windows.Forms.Keys key = (System.Windows.Forms.Keys)windowsKeyCode;
                    switch (key)
                    {
                        case System.Windows.Forms.Keys.F5:
                            // Because the flags are compared for exact equality, only Ctrl on its
                            // own forces a reload that ignores the cache; plain F5 or
                            // Ctrl+Shift+F5 does a normal reload.
                            if (modifiers == CefEventFlags.ControlDown)
                            {
                                browser.Reload(true);
                            }
                            else
                            {
                                browser.Reload(false);
                            }
                            break;
                        case System.Windows.Forms.Keys.F12:
                            browser.ShowDevTools();
                            break;
                    }
                }
            }
            // Returning false lets the key still reach the page after the action.
            return false;
        }

        public bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            return false;
        }
    }
}
