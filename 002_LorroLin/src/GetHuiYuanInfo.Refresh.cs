using System.Xml;
using RenmeTra.Bizlogic.Common;

namespace LorroLin
{
    public partial class GetHuiYuanInfo
    {
        /// <summary>
        /// The OK button's worker (runs on its own thread): downloads the selected identity's member
        /// data and imports it into the project.
        /// </summary>
        protected virtual void RefreshHyInfo()
        {
            ImportMemberInfo();
        }

        /// <summary>
        /// Asks the block-chain service (BlockChainIP) for the company's performance records entered
        /// since inputTime; the answer is the EnterInfos document AppendPerformanceRecords reads.
        /// </summary>
        protected virtual XmlDocument GetBlockChainResponse(string inputTime)
        {
            object result = ComFunction.InvokeWebService(TBContext.BasicDB.BlockChainIP, "AlvorioWebBuilder.jtbWebService", "GetBlockChainInfo", new string[] { CertSN, LoginID, BiaoShuDogNum, inputTime });
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(result?.ToString() ?? "<EnterInfos/>");
            return doc;
        }
    }
}
