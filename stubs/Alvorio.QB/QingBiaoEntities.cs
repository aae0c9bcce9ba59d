// Stand-in for the maker's bid-clearing model entities (Alvorio.QB.QingBiaoModel): the fields the callers read and write.
// Rows read from a review database are mapped by column name (TEXT -> string, REAL -> double, INTEGER -> long).
using System.Collections.Generic;

namespace Alvorio.QB.QingBiaoModel
{
    /// <summary>清单数据错误</summary>
    public class QD_Data_Errors
    {
        public string ErrorCode { get; set; }
        public long IsOK { get; set; }
        public string Xh { get; set; }
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Bz { get; set; }
        public string Bz2 { get; set; }
        public string CheckType { get; set; }
        public string StrError { get; set; }
        public string StrRight { get; set; }
        public string NumA { get; set; }
        public string NumB { get; set; }
        public string Summary { get; set; }
        public string SubValue { get; set; }
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
    }

    /// <summary>投标清单（DanWeiGuid：BD001 投标，BD003 控制价）</summary>
    public class QD_TB_QingDan
    {
        public double Dj { get; set; }
        public double Rgf { get; set; }
        public double Clf { get; set; }
        public double Jxf { get; set; }
        public double Glf { get; set; }
        public double Sl { get; set; }
        public string DanWeiGuid { get; set; }
        public string BiaoDuanGuid { get; set; }
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string Xmtz { get; set; }
        public string Mc { get; set; }
        public string Bh { get; set; }
        public string JjcxId { get; set; }
        public string Dw { get; set; }
    }

    /// <summary>措施项目清单</summary>
    public class QD_CsXm_QingDan
    {
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string Unit { get; set; }
        public string fl { get; set; }
        public string je { get; set; }
        public string lb { get; set; }
        public string mc { get; set; }
        public string xh { get; set; }
    }

    public class QingBiao_Data_KzjBj_TbDj
    {
        public int Row_ID { get; set; }
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNO { get; set; }
        public string XiangMuTZ { get; set; }
        public string QingDanName { get; set; }
        public string QingDanNO { get; set; }
        /// <summary>投标综合单价</summary>
        public string ZongHeUnitPrice { get; set; }
        /// <summary>控制价综合单价</summary>
        public string ZongHeTotalPrice { get; set; }
        public string ShowUnitPercent { get; set; }
    }

    public class QingBiao_Data_KzjBj_RcjDj
    {
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNO { get; set; }
        public string QingDanName { get; set; }
        public string QingDanNO { get; set; }
        public string XiangMuTZ { get; set; }
        public string LaborUnitPrice { get; set; }
        public string MaterialUnitPrice { get; set; }
        public string MachineUnitPrice { get; set; }
        public string OverheadUnitPrice { get; set; }
        public string ShowLaborUnitPrice { get; set; }
        public string ShowMaterialUnitPrice { get; set; }
        public string ShowMachineUnitPrice { get; set; }
        public string ShowOverheadUnitPrice { get; set; }
    }

    public class QingBiao_Data_KzjBj_CsfDj
    {
        public int Row_ID { get; set; }
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNO { get; set; }
        public string MeasureItemName { get; set; }
        public string MeasureItemId { get; set; }
        public string Xmtz { get; set; }
        public double ZongHeUnitPrice { get; set; }
        public double ZongHeTotalPrice { get; set; }
        public string ShowUnitPercent { get; set; }
    }

    public class QingBiao_Data_TbTz_Qdxx
    {
        public List<QingBiao_Data_TbTz_QingDanMessage> listTbTz_QingDanMessage { get; set; } = new List<QingBiao_Data_TbTz_QingDanMessage>();
        public string qdxmmc { get; set; }
        public string qdzbdl { get; set; }
        public string qdtbdw { get; set; }
        public string qdtbzj { get; set; }
        public string qdbdbm { get; set; }
        public string qdLock { get; set; }
        public string qdMackey { get; set; }
    }

    public class QingBiao_Data_TbTz_QingDanMessage
    {
        public int Xh { get; set; }
        public string DwgcNo { get; set; }
        public string Dwgc { get; set; }
        public string Qdjmssh { get; set; }
        public string MachineMac { get; set; }
        public string Ypxlh { get; set; }
    }

    public class QingBiao_Data_BphBj
    {
        public string areaCode { get; set; } = "";
        public string CSXMRatio { get; set; }
        public string CSXMBJ { get; set; }
        public string FBFXRatio { get; set; }
        public string FBFXBJ { get; set; }
        public string HightRatio { get; set; }
        public string BphBJPrice { get; set; }
        public string BphBJRatio { get; set; }
    }

    public class QingBiao_Data_AnBiao
    {
        public int ErrCnt { get; set; }
    }

    public class QingBiao_Date_QingDanAccordCheck
    {
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string QingDanNO { get; set; }
        public string QingDanName { get; set; }
        public string ErrorType { get; set; }
        public string ErrorContent { get; set; }
        public string RightContent { get; set; }
    }

    public class QingBiao_Date_QingDanItem
    {
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string QingDanNO { get; set; }
        public string QingDanName { get; set; }
        public string Unit { get; set; }
        public string Quantity { get; set; }
        public string ZongHeUnitPrice { get; set; }
    }

    public class QingBiao_Date_MeasureAccordCheck
    {
        public string XH { get; set; }
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string MeasureItemName { get; set; }
        public string ErrorType { get; set; }
        public string ErrorContent { get; set; }
        public string RightContent { get; set; }
        public string ErrorDescription { get; set; }
    }

    public class QingBiao_Date_MeasuresXMCheck
    {
        public string xh { get; set; }
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string mc { get; set; }
        public string lb { get; set; }
        public string fl { get; set; }
        public string je { get; set; }
        public string Unit { get; set; }
    }

    public class QingBiao_Date_OtherAccordCheck
    {
        public string XH { get; set; }
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string ItemName { get; set; }
        public string ErrorType { get; set; }
        public string ErrorContent { get; set; }
        public string RightContent { get; set; }
        public string ErrorDescription { get; set; }
    }

    public class QingBiao_Date_QuFeiCheck
    {
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string QuFeiName { get; set; }
        public string FeiyongxLb { get; set; }
        public string QuFeiJS { get; set; }
        public string FeiLv { get; set; }
        public string GuiDingFL_show { get; set; }
        public string FeiYongPrice { get; set; }
        public string CalPrice { get; set; }
        public string TouBiaoPriced { get; set; }
    }

    public class QingBiao_Date_MathErrors
    {
        public string DanWeiGCName { get; set; }
        public string DanWeiGCNo { get; set; }
        public string Formula { get; set; }
        public string TotalPrice { get; set; }
        public string CalTotalPrice { get; set; }
        public string TiaoZhengPrice { get; set; }
        public string ErrorDW { get; set; }
        public string TSXX { get; set; }
    }

    public class QingBiao_Date_BadBehavior
    {
        public int Xu { get; set; }
        public string BadBehaviorTitle { get; set; }
        public string Person { get; set; }
        public string PubDate { get; set; }
    }

    public class QingBiao_Date_OriginalWarn
    {
        public int Xu { get; set; }
        public string PageNo { get; set; }
        public string Details { get; set; }
    }

    public class QingBiao_Date_PMProject
    {
        public int Xu { get; set; }
        public string ProjectName { get; set; }
        public string PMName { get; set; }
        public string ZhongBiaoDate { get; set; }
        public string PubDate { get; set; }
        public string ZhongBiaoMoneyDes { get; set; }
        public string GongQi { get; set; }
        public string AreaName { get; set; }
    }

    public class QingBiao_Date_BidFeature
    {
        public string PrjName { get; set; }
        public string DanWeiName { get; set; }
        public string JianSheDanWei { get; set; }
        public string BiaoDuanName { get; set; }
        public string BiaoDuanNo { get; set; }
        public string DaiLiName { get; set; }
        public string EndBiaoShuDate { get; set; }
        public string TBMakeMacAddress { get; set; }
        public string CreateGuid { get; set; }
    }
}
