// Stand-in for the maker's bid-clearing model Alvorio.QB.QingBiaoModel (the "清标" engine's process-wide state).
// Plain: holds the lists the callers fill and read; InitQingBiao resets them. The rule library (gSet/gSql) starts empty.
using System.Collections.Generic;

namespace Alvorio.QB.QingBiaoModel
{
    public class ReturnInfo
    {
        public bool isSuccess { get; set; }
        public string msg { get; set; }
    }

    public static class GlobalQingBiao
    {
        public static QingBiaoDate gDate = new QingBiaoDate();
        public static QingBiaoPro gPro = new QingBiaoPro();
        public static QingBiaoSet gSet = new QingBiaoSet();
        public static QingBiaoSql gSql = new QingBiaoSql();
        public static QingBiaoUser gUser = new QingBiaoUser();
        public static QingBiaoGInfo gInfo = new QingBiaoGInfo();

        /// <summary>清标初始化：清空上一次的结果数据</summary>
        public static ReturnInfo InitQingBiao()
        {
            gDate = new QingBiaoDate();
            return new ReturnInfo { isSuccess = true, msg = "" };
        }
    }

    public class QingBiaoPro
    {
        public string AreaCode { get; set; }
        public string CityCode { get; set; } = "";
        public string DBPath { get; set; }
        public bool IsAdvanced { get; set; }
        public bool IsAllowAnBiao { get; set; }
        public bool IsAllowBPHBj { get; set; }
        public bool IsKzj { get; set; }
        public bool IsNewQb { get; set; }
        public bool IsTecCheck { get; set; }
        public bool IsZnQb { get; set; }
    }

    public class QingBiaoUser
    {
        public string LoginID { get; set; }
    }

    public class QingBiaoGInfo
    {
        public List<object> listQingBiaoInfo { get; set; } = new List<object>();
    }

    public class QingBiaoSet
    {
        public List<QingBiao_Set_DQCheckInfo> listDQCheckInfo { get; set; } = new List<QingBiao_Set_DQCheckInfo>();
        public List<QingBiao_Set_DQCheckInfoMx> showDQCheckInfo { get; set; } = new List<QingBiao_Set_DQCheckInfoMx>();
    }

    public class QingBiaoSql
    {
        public NewCheckSql newCheckSql { get; set; } = new NewCheckSql();
    }

    public class NewCheckSql
    {
        public List<QingBiao_Sql_BSJC> listNewCheckSqlBsjc { get; set; } = new List<QingBiao_Sql_BSJC>();
        public List<QingBiao_Sql_KZJ> listNewCheckSqlKzj { get; set; } = new List<QingBiao_Sql_KZJ>();
        public List<QingBiao_Sql_TBTZ> listNewCheckSqlTbtz { get; set; } = new List<QingBiao_Sql_TBTZ>();
    }

    public class QingBiaoDate
    {
        public Dictionary<string, List<QD_Data_Errors>> DicQDDataErrors { get; set; } = new Dictionary<string, List<QD_Data_Errors>>();
        public List<QD_TB_QingDan> listQDTBQingDan { get; set; } = new List<QD_TB_QingDan>();
        public List<QD_CsXm_QingDan> listQDCsXmQingDan { get; set; } = new List<QD_CsXm_QingDan>();
        public List<string> listKzjBj_TbZj { get; set; } = new List<string>();
        public List<string> listKzjBj_CsfHj { get; set; } = new List<string>();
        public List<QingBiao_Data_KzjBj_TbDj> listKzjBj_TbDj { get; set; } = new List<QingBiao_Data_KzjBj_TbDj>();
        public List<QingBiao_Data_KzjBj_TbDj> listKzjBj_TbDjSx { get; set; } = new List<QingBiao_Data_KzjBj_TbDj>();
        public List<QingBiao_Data_KzjBj_RcjDj> listKzjBj_RcjDj { get; set; } = new List<QingBiao_Data_KzjBj_RcjDj>();
        public List<QingBiao_Data_KzjBj_RcjDj> listKzjBj_RcjDjSx { get; set; } = new List<QingBiao_Data_KzjBj_RcjDj>();
        public List<QingBiao_Data_KzjBj_CsfDj> listKzjBj_CsfDj { get; set; } = new List<QingBiao_Data_KzjBj_CsfDj>();
        public QingBiao_Data_TbTz_Qdxx gTbtz_Qdxx { get; set; } = new QingBiao_Data_TbTz_Qdxx();
        public List<QingBiao_Date_QingDanAccordCheck> listQingDanAccordCheck { get; set; } = new List<QingBiao_Date_QingDanAccordCheck>();
        public List<QingBiao_Date_QingDanItem> listQingDanItem { get; set; } = new List<QingBiao_Date_QingDanItem>();
        public List<QingBiao_Date_MeasureAccordCheck> listMeasureAccordCheck { get; set; } = new List<QingBiao_Date_MeasureAccordCheck>();
        public List<QingBiao_Date_MeasuresXMCheck> listMeasuresXMCheck { get; set; } = new List<QingBiao_Date_MeasuresXMCheck>();
        public List<QingBiao_Date_OtherAccordCheck> listOtherAccordCheck { get; set; } = new List<QingBiao_Date_OtherAccordCheck>();
        public List<QingBiao_Date_QuFeiCheck> listQuFeiCheck { get; set; } = new List<QingBiao_Date_QuFeiCheck>();
        public List<QingBiao_Date_MathErrors> listMathErrors { get; set; } = new List<QingBiao_Date_MathErrors>();
        public List<QingBiao_Date_BadBehavior> listBadBehavior { get; set; } = new List<QingBiao_Date_BadBehavior>();
        public List<QingBiao_Date_OriginalWarn> listOriginalWarn { get; set; } = new List<QingBiao_Date_OriginalWarn>();
        public List<QingBiao_Date_PMProject> listPMProject { get; set; } = new List<QingBiao_Date_PMProject>();
        public List<QingBiao_Date_BidFeature> listBidFeature { get; set; } = new List<QingBiao_Date_BidFeature>();
        public QingBiao_Data_BphBj BphBjInfo { get; set; } = new QingBiao_Data_BphBj();
        public QingBiao_Data_AnBiao AnBiaoInfo { get; set; } = new QingBiao_Data_AnBiao();
    }

    /// <summary>规则库中的表名（检测项的 Table 值）与规则 SQL</summary>
    public static class QB_Database_Constants
    {
        public const string DATAERROR_QINGBIAO = "select * from QD_Data_Errors";
        public const string gbTable_ShuBiaoNeiRong = "qingdan_itemperson";
        public const string gbTable_JingJiCuoShi = "xmqd";
        public const string gbTable_BDFenBu = "fbgc";
        public const string gbTable_BaoJiaShouXuXingCuoShi = "msqd";
        public const string gbTable_ZiXunJiBenXinXi = "other_itemperson";
        public const string gbTable_ChengBoRenZiGe = "gcqfc";
        public const string gbTable_JingJiBaoJia = "sxjcc";
        public const string gbTable_QingDan = "csxm";
    }

    public static class CommonProperties
    {
        public const string intelligentCheck = "精准清标";
    }

    public class QingBiao_Set_DQCheckInfo
    {
        public string XiaQu { get; set; }
        public List<QingBiao_Set_DQCheckInfoMx> QingBiao_Set_DQCheckInfoMxLst { get; set; } = new List<QingBiao_Set_DQCheckInfoMx>();
    }

    public class QingBiao_Set_DQCheckInfoMx
    {
        public string Table { get; set; }
        public string Xh { get; set; }
        public string Mc { get; set; }
        public bool IsVisibility { get; set; }
        public string ItemFrom { get; set; }
    }

    public class QingBiao_Sql_BSJC
    {
        public string Table { get; set; }
        public string XiaQu { get; set; }
        public string Sql { get; set; }
        public string ErrorCode { get; set; }
    }

    public class QingBiao_Sql_KZJ
    {
        public string Type { get; set; }
        public string XiaQu { get; set; }
        public string Sql { get; set; }
    }

    public class QingBiao_Sql_TBTZ
    {
        public string Type { get; set; }
        public string XiaQu { get; set; }
        public string Sql { get; set; }
    }
}
