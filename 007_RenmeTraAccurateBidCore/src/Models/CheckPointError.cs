/*
 * Carries one check-point result row as Dapper fills it from ABDBHelper's queries. Each property
 * name matches a column alias in those SELECT statements, and a column without a matching property
 * is simply not mapped. Every member is a string with a plain backing field.
 */
namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 暗标检测检测点错误信息
    /// </summary>
    public class CheckPointError
    {
        /// <summary>
        /// Filled from bb.code. In GetAllErrorInfo rows whose category join found nothing, it is
        /// null.
        /// </summary>
        private string _CheckPointType;

        public string CheckPointType
        {
            get { return _CheckPointType; }
            set { _CheckPointType = value; }
        }
        private string _CheckPointName;

        public string CheckPointName
        {
            get { return _CheckPointName; }
            set { _CheckPointName = value; }
        }
        /// <summary>
        /// Filled from ee.cpReq, and null when no p_assess_checkpoint row matches.
        /// </summary>
        private string _CheckPointRequirement;

        public string CheckPointRequirement
        {
            get { return _CheckPointRequirement; }
            set { _CheckPointRequirement = value; }
        }
        private string _DocName;

        public string DocName
        {
            get { return _DocName; }
            set { _DocName = value; }
        }
        /// <summary>
        /// This and ErrorSummaryDetail both come from the same err_msg column, so rows loaded by
        /// those queries hold equal text in both.
        /// </summary>
        private string _ErrorSummary;

        public string ErrorSummary
        {
            get { return _ErrorSummary; }
            set { _ErrorSummary = value; }
        }
        private string _ErrorSummaryDetail;

        public string ErrorSummaryDetail
        {
            get { return _ErrorSummaryDetail; }
            set { _ErrorSummaryDetail = value; }
        }
        /// <summary>
        /// Both queries select '' for this column, so loaded rows carry an empty string rather than
        /// a date.
        /// </summary>
        private string _Date;

        public string Date
        {
            get { return _Date; }
            set { _Date = value; }
        }
        private string _SectionIndex;

        public string SectionIndex
        {
            get { return _SectionIndex; }
            set { _SectionIndex = value; }
        }
        private string _ErrorPage;

        public string ErrorPage
        {
            get { return _ErrorPage; }
            set { _ErrorPage = value; }
        }
        /// <summary>
        /// ErrorParagraph is filled from cp_start, and ErrorRun from cp_end.
        /// </summary>
        private string _ErrorParagraph;

        public string ErrorParagraph
        {
            get { return _ErrorParagraph; }
            set { _ErrorParagraph = value; }
        }
        private string _ErrorRun;

        public string ErrorRun
        {
            get { return _ErrorRun; }
            set { _ErrorRun = value; }
        }
        /// <summary>
        /// Filled from cc.cp_type, a different column from the bb.code behind CheckPointType.
        /// </summary>
        private string _CheckPointTypeCode;

        public string CheckPointTypeCode
        {
            get { return _CheckPointTypeCode; }
            set { _CheckPointTypeCode = value; }
        }
        private string _CheckResultStatus;

        public string CheckResultStatus
        {
            get { return _CheckResultStatus; }
            set { _CheckResultStatus = value; }
        }
    }
}
