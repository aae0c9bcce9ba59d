using RenmeTra.Bizlogic.@global;
using RenmeTra.Sign.Core.Models;
using System.Collections.Generic;
using System.Data;

namespace RenmeTra.Sign.Core.Contracts
{
    /// <summary>
    /// 智能签章：准备印章与待签PDF目录并启动外部PDF签章查看器
    /// </summary>
    public interface IPopplerSignService
    {
        /// <summary>
        /// PDFFiles and dataView may be omitted, so an implementation receives null for either.
        /// </summary>
        bool loadPopplerPdfViewer(Bizlogic.Core.Enums.CAModeSelected CAType, TBContext context, RenmeTra.Skin.Contracts.IMsgBoxService msgBoxService,
            List<PDFFileLModel> PDFFiles = null, DataView dataView = null);

        void Stopexe();
    }
}
