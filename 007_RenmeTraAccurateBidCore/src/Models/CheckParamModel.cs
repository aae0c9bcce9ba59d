/*
 * Holds the inputs of one check as settable members: file and folder paths, identifiers, flags, a
 * TBFileInfo and login parameters. Nothing is computed or validated here, because each property
 * only reads and writes its own private field. Strings and references stay null, and bools stay
 * false, until a caller sets them. Reference-typed values are stored as given, so later changes to
 * the same array, list or object are visible through the property.
 */
using RenmeTra.Bizlogic.@global;
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 精准投标检测参数模型
    /// </summary>
    public class CheckParamModel
    {
        /// <summary>
        /// Like every backing field here, this starts as null; the model never fills in a default
        /// path.
        /// </summary>
        private string _TBTempPath;

        public string TBTempPath
        {
            get { return _TBTempPath; }
            set { _TBTempPath = value; }
        }
        private string _ZBTempPath;

        public string ZBTempPath
        {
            get { return _ZBTempPath; }
            set { _ZBTempPath = value; }
        }
        private string _ZBQDPath;

        public string ZBQDPath
        {
            get { return _ZBQDPath; }
            set { _ZBQDPath = value; }
        }
        private string _TBQDPath;

        public string TBQDPath
        {
            get { return _TBQDPath; }
            set { _TBQDPath = value; }
        }

        /// <summary>
        /// BDQDPath sits beside TBQDPath and ZBQDPath. None of the path setters check that a file
        /// exists or normalize the text.
        /// </summary>
        private string _BDQDPath;

        public string BDQDPath
        {
            get { return _BDQDPath; }
            set { _BDQDPath = value; }
        }
        private string _XMType;

        public string XMType
        {
            get { return _XMType; }
            set { _XMType = value; }
        }
        private string _BiaoDuanType;

        public string BiaoDuanType
        {
            get { return _BiaoDuanType; }
            set { _BiaoDuanType = value; }
        }
        private string _BiaoDuanBM;

        public string BiaoDuanBM
        {
            get { return _BiaoDuanBM; }
            set { _BiaoDuanBM = value; }
        }
        private string _BiaoDuanName;

        public string BiaoDuanName
        {
            get { return _BiaoDuanName; }
            set { _BiaoDuanName = value; }
        }
        private string _UseZBTempCode;

        public string UseZBTempCode
        {
            get { return _UseZBTempCode; }
            set { _UseZBTempCode = value; }
        }
        private string _UseZBTempName;

        public string UseZBTempName
        {
            get { return _UseZBTempName; }
            set { _UseZBTempName = value; }
        }
        private string _DQInfo;

        public string DQInfo
        {
            get { return _DQInfo; }
            set { _DQInfo = value; }
        }
        private string _DBFile;

        public string DBFile
        {
            get { return _DBFile; }
            set { _DBFile = value; }
        }
        /// <summary>
        /// The array is kept by reference, not copied, and stays null until assigned, so callers
        /// must check it before indexing or reading its Length.
        /// </summary>
        private string[] _TechDocPath;

        public string[] TechDocPath
        {
            get { return _TechDocPath; }
            set { _TechDocPath = value; }
        }
        /// <summary>
        /// Unlike TechDocPath this is a List, so items can be added after it is assigned. It is not
        /// created here and stays null until set.
        /// </summary>
        private List<string> _TechPDFPath;

        public List<string> TechPDFPath
        {
            get { return _TechPDFPath; }
            set { _TechPDFPath = value; }
        }
        private string _AnbiaoFormatPath;

        public string AnbiaoFormatPath
        {
            get { return _AnbiaoFormatPath; }
            set { _AnbiaoFormatPath = value; }
        }
        /// <summary>
        /// 技术暗标是检测投标书使用新接口
        /// </summary>
        private bool _TechCheckNewInterface;

        /// <summary>
        /// A plain flag that is false unless set; no other member reads or depends on it.
        /// </summary>
        public bool TechCheckNewInterface
        {
            get { return _TechCheckNewInterface; }
            set { _TechCheckNewInterface = value; }
        }
        /// <summary>
        /// Holds the TBFileInfo reference as given; the model does not derive it from TBTempPath or
        /// any other path.
        /// </summary>
        private TBFileInfo _TBInfo;

        public TBFileInfo TBInfo
        {
            get { return _TBInfo; }
            set { _TBInfo = value; }
        }

        /// <summary>
        /// Public field rather than a property; LoginParams is a struct, so it starts with empty values.
        /// </summary>
        public LoginParams loginParams = default;

        private string _TBXMLPath;

        public string TBXMLPath
        {
            get { return _TBXMLPath; }
            set { _TBXMLPath = value; }
        }
        private string _ZBGuid;

        public string ZBGuid
        {
            get { return _ZBGuid; }
            set { _ZBGuid = value; }
        }
        private string _IntelligentXML;

        public string IntelligentXML
        {
            get { return _IntelligentXML; }
            set { _IntelligentXML = value; }
        }
        /// <summary>
        /// The Org paths are separate fields from TBQDPath, ZBQDPath and BDQDPath. Setting one
        /// never updates its counterpart, so callers must keep each pair in step themselves.
        /// </summary>
        private string _OrgTBQDPath;

        public string OrgTBQDPath
        {
            get { return _OrgTBQDPath; }
            set { _OrgTBQDPath = value; }
        }
        private string _UnJmTbFilePath;

        public string UnJmTbFilePath
        {
            get { return _UnJmTbFilePath; }
            set { _UnJmTbFilePath = value; }
        }
        private string _TBDW;

        public string TBDW
        {
            get { return _TBDW; }
            set { _TBDW = value; }
        }
        private string _CertNo;

        public string CertNo
        {
            get { return _CertNo; }
            set { _CertNo = value; }
        }
        /// <summary>
        /// A bool, so it defaults to false, unlike the string members here, which default to null.
        /// </summary>
        private bool _IsHomePageQB;

        public bool IsHomePageQB
        {
            get { return _IsHomePageQB; }
            set { _IsHomePageQB = value; }
        }
        private string _OrgZBQDPath;

        public string OrgZBQDPath
        {
            get { return _OrgZBQDPath; }
            set { _OrgZBQDPath = value; }
        }
        private string _OrgBDQDPath;

        public string OrgBDQDPath
        {
            get { return _OrgBDQDPath; }
            set { _OrgBDQDPath = value; }
        }
    }
}
