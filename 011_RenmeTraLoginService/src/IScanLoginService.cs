/*
 * Defines QR-code scan login: one member builds a WPF BitmapImage of the QR code from a web page
 * URL, and a tick method, meant to be called by a timer, returns a bool and can fill the
 * TBTool_User passed by ref, using the given BasicDB.
 */
using Alvorio.QB;
using AlvorioCaDotNet;
using AlvorioCaDotNet.TBFile;
using RenmeTra.Bizlogic.Core.Entities;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Login.Service.Helper;
using RenmeTra.Login.Service.Models;
using RenmeTra.Login.Service.Services;
using RenmeTra.Skin.Contracts;
using Microsoft.WindowsAPICodePack.Dialogs;
using Prism.Ioc;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;

namespace RenmeTra.Login.Service
{
    public interface IScanLoginService
    {
        /// <summary>
        /// 根据网页二维码Url获取图片
        /// </summary>
        /// <returns></returns>
        BitmapImage GetQRImage();
        /// <summary>
        /// 定时器扫描二维码登录
        /// </summary>
        /// <returns></returns>
        bool picTime_Tick(ref TBTool_User u, BasicDB basicDB);
    }
}
