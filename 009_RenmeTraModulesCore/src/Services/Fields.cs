using System.Collections.ObjectModel;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// 各产品内置的公告（广告）图片，平台没有下发时使用
    /// </summary>
    public static class Fields
    {
        /// <summary>
        /// A pack URI into this assembly's Assets/Adv folder, so the images must be compiled into
        /// the assembly as resources for these paths to resolve.
        /// </summary>
        private const string AdvPath = "pack://application:,,,/RenmeTra.Modules.Core;component/Assets/Adv/";

        /// <summary>
        /// Each read builds a new collection, so a caller that changes the list does not affect
        /// other callers.
        /// </summary>
        public static ObservableCollection<string> AccurateBidImg => new ObservableCollection<string> { AdvPath + "AccurateBid.png" };

        public static ObservableCollection<string> DocumentOptimizeImg => new ObservableCollection<string> { AdvPath + "DocumentOptimize.png" };

        public static ObservableCollection<string> PopplerPDFSignImg => new ObservableCollection<string> { AdvPath + "PopplerPDFSign.png" };
    }
}
