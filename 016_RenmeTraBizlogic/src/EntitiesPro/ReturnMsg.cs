/*
 * Plain data classes for service results and requests: ReturnMsg wraps a Custom payload of
 * assessment and subject rows, mark rows with formula details and reasons, and a Status.
 * AssessitemResult and CalculateInfo carry section, period, tender and assessment-item values.
 * HyChooseInfo and the OCR classes hold recognised company data, and those use public fields
 * instead of properties, which matters to any serializer or binding that reads only properties.
 * Nearly every value is a string, so numbers, flags and times need parsing by the caller.
 */
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.EntitiesPro
{
  public class ReturnMsg
  {
    /// <summary>
    /// Typed as object, so each entry needs a cast or conversion before use.
    /// </summary>
    public List<object> controls { get; set; }
    public Custom custom { get; set; }
    public Status status { get; set; }

  }

  public class Custom
  {
    public List<AssessAndSubjectList> assessAndSubjectList { get; set; }
    public string bidSectionGuid { get; set; }
    public string bidSectionName { get; set; }
    public List<MarkList> markList { get; set; }
    /// <summary>
    /// The only numeric field in Custom.
    /// </summary>
    public long timetmp { get; set; }
  }

  public class AssessAndSubjectList
  {
    public string assessItemCode { get; set; }
    public string atomFormulaCode { get; set; }
    public string attachGuid { get; set; }
    public string bidSectionGuid { get; set; }
    public string confidence { get; set; }
    public string itemType { get; set; }
    public string subjectCode { get; set; }
    public string tenderGuid { get; set; }
  }

  /// <summary>
  /// Member names here are all lowercase, while AssessAndSubjectList uses camel case for the same
  /// kinds of values, such as bidsectionguid and bidSectionGuid.
  /// </summary>
  public class MarkList
  {
    public string assessitemcode { get; set; }
    public string bidsectionguid { get; set; }
    public string calctimefrom { get; set; }
    public string calctimeto { get; set; }
    public string confidence { get; set; }
    public string formula { get; set; }
    /// <summary>
    /// Each detail can carry a Reason holding the input and recognised values.
    /// </summary>
    public List<Formuladetail> formuladetail { get; set; }
    public string itemtype { get; set; }
    public string mark { get; set; }
    public string needreviewresult { get; set; }
    public string resulttype { get; set; }
    public string rowguid { get; set; }
    public string status { get; set; }
    public string tenderguid { get; set; }
  }

  public class Formuladetail
  {
    public string attachGuid { get; set; }
    public string code { get; set; }
    public string confidence { get; set; }
    public string keyname { get; set; }
    public string moleculecode { get; set; }
    public string name { get; set; }
    public string notreview { get; set; }
    public Reason reason { get; set; }
    public string result { get; set; }
    public string subjectcode { get; set; }
    public string subjectcodename { get; set; }
  }

  public class Reason
  {
    public string atmonformulaname { get; set; }
    public string inputvalue { get; set; }
    public string ocrvalue { get; set; }
    public string result { get; set; }
  }

  /// <summary>
  /// Holds both success and failure flags; nothing here keeps them opposite, so a caller should
  /// check the one it needs.
  /// </summary>
  public class Status
  {
    public string code { get; set; }
    public bool failure { get; set; }
    public bool success { get; set; }
    public string text { get; set; }
  }



  public class AssessitemResult
  {

    public string bidSectionGuid { get; set; }
    public string period { get; set; }
    public string itemType { get; set; }
    public string operateUserGuid { get; set; }
    public string tenderGuid { get; set; }

  }

  public class CalculateInfo
  {
    public string bidSectionGuid { get; set; }
    public string period { get; set; }
    /// <summary>
    /// Free-form string pairs for section data.
    /// </summary>
    public Dictionary<string, string> bidData { get; set; }
    public List<TenderList> tenderList { get; set; }
    public string isRestart { get; set; }
    public List<AssessItems> assessItems { get; set; }
  }

  public class TenderList
  {
    public string tenderGuid { get; set; }
    public string tenderName { get; set; }
    public TenderDate tenderData { get; set; }
    /// <summary>
    /// Typed as object, like controls in ReturnMsg.
    /// </summary>
    public List<object> subjectData { get; set; }
  }

  /// <summary>
  /// Every tender value is a string, including price, period and open time.
  /// </summary>
  public class TenderDate
  {
    public string TenderName { get; set; }
    public string TenderPrice { get; set; }
    public string ConstructPeriod { get; set; }
    public string ConstructPeriodAttribute { get; set; }
    public string ConstructionQuality { get; set; }
    public string PMName { get; set; }
    public string BidOpenTime { get; set; }
    public string IsSyncHonest { get; set; }
  }

  public class AssessItems
  {
    public string assessItemCode { get; set; }
    public string period { get; set; }
  }

  /// <summary>
  /// Raw OCR entries sit beside their deserialized form; nothing here keeps the two lists in step.
  /// </summary>
  public class HyChooseInfo
  {
    public string DanWeiGuid;
    public List<object> OcrjsonData;
    public List<OcrData> DeserializedOcrjsonData;
  }
  public class OcrData
  {
    public string FileGuid;
    public OcrJsonColumnData ColumnData;
    public string ResultCode;
    public string ResultText;
  }

  /// <summary>
  /// No other class in this file refers to this type.
  /// </summary>
  public class OcrJsonData
  {
    public string result;
    public string fileguid;
    public string ocrredata;
    public string corredata;
    public string filecode;
  }

  public class OcrJsonColumnData
  {
    public string start_time;
    public string address;
    public string name;
    public string registered_capital;
    public string economic_type;
    public string validity_time;
    public string uniformCreditCode;
    public string company;
  }
}
