/*
 * Defines plain data shapes with no methods, used for exchanging check and review data. Some types
 * nest through lists: StructureData holds attrData items. CalformualdataResult holds Assessreslut
 * items, each of which holds AssessatomevalData items. FormatInfoNew nests AnBiaoFormat, then
 * Sites, then Nodes. No list or child object is created here, so a new instance has null below its
 * top level, and readers must check each level for null before walking it.
 */
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 暗标智能评审接口
    /// </summary>
    public class FormualItemData
    {
        /// <summary>
        /// This class uses only public string fields, with no properties, and each one is null
        /// until set.
        /// </summary>
        public string assessItemCode;

        public string atomformulacode;
        public string atomformulacalctype;
        public string ZhengType;
        public string scannedattr;
        public string scannedattrdesc;
        public string tenderattr;
    }

    /// <summary>
    /// Uses properties for its scalar members but a public field for the attrData list; both are
    /// plain storage.
    /// </summary>
    public class StructureData
    {
        private string _attachGuid;

        public string attachGuid
        {
            get { return _attachGuid; }
            set { _attachGuid = value; }
        }
        private string _subjectDataGuid;

        public string subjectDataGuid
        {
            get { return _subjectDataGuid; }
            set { _subjectDataGuid = value; }
        }
        private string _subjectCode;

        public string subjectCode
        {
            get { return _subjectCode; }
            set { _subjectCode = value; }
        }
        private string _subjectType;

        public string subjectType
        {
            get { return _subjectType; }
            set { _subjectType = value; }
        }
        private string _subjectName;

        public string subjectName
        {
            get { return _subjectName; }
            set { _subjectName = value; }
        }
        private string _operateUserGuid;

        public string operateUserGuid
        {
            get { return _operateUserGuid; }
            set { _operateUserGuid = value; }
        }
        private string _templateNum;

        public string templateNum
        {
            get { return _templateNum; }
            set { _templateNum = value; }
        }

        /// <summary>
        /// Not initialized, so an instance with no attributes holds null rather than an empty list.
        /// </summary>
        public List<attrData> attrData;
    }

    /// <summary>
    /// One item of StructureData.attrData. It pairs a keyname and its keynamedesc with a markvalue,
    /// all held as strings.
    /// </summary>
    public class attrData
    {
        private string _subAttrDataGuid;

        public string subAttrDataGuid
        {
            get { return _subAttrDataGuid; }
            set { _subAttrDataGuid = value; }
        }
        private string _keyname;

        public string keyname
        {
            get { return _keyname; }
            set { _keyname = value; }
        }
        private string _keynamedesc;

        public string keynamedesc
        {
            get { return _keynamedesc; }
            set { _keynamedesc = value; }
        }
        private string _markvalue;

        public string markvalue
        {
            get { return _markvalue; }
            set { _markvalue = value; }
        }
    }

    /// <summary>
    /// All six members are strings, including inputParam, so any structured input has to be encoded
    /// into that one string.
    /// </summary>
    public class QuantumatomevalData
    {
        public string assessItemCode;

        public string assessType;

        public string atomFormulaCode;

        public string bidSectionGuid;

        public string tenderGuid;

        public string inputParam;
    }

    public class CalformualdataResult
    {
        public List<Assessreslut> assessreslut;
    }
    public class Assessreslut
    {
        /// <summary>
        /// This result belongs to the assessment item as a whole; each AssessatomevalData in the
        /// list below carries its own result.
        /// </summary>
        public string result;

        public string assessItemCode;

        public List<AssessatomevalData> assessatomevalData;
    }

    public class AssessatomevalData
    {
        public string notreview;//否决标情况

        public string result;//评审结果

        public string reason;//评审原因或者失败图片

        public string code;//前置区编码

        public string subjectcodename;

        public string attachGuid;

        public string keyName;//检测点code  和KeyName一致

        public string name;

        public string subjectcode;
    }


    /// <summary>
    /// Each level holds the next through a single property, and no setter builds or checks the
    /// child, so a partly built chain is possible.
    /// </summary>
    public class FormatInfoNew
    {
        private AnBiaoFormat _anbiaoformat;
        public AnBiaoFormat anbiaoformat
        {

            get { return _anbiaoformat; }
            set { _anbiaoformat = value; }
        }
    }

    public class AnBiaoFormat
    {
        private List<Sites> _sites;
        public List<Sites> sites
        {
            get { return _sites; }
            set { _sites = value; }

        }
    }

    public class Sites
    {
        private string _sitename;
        /// <summary>
        /// 模块功能名称
        /// </summary>
        public string sitename
        {
            get { return _sitename; }
            set { _sitename = value; }
        }


        private List<Nodes> _nodes;
        /// <summary>
        /// 模块节点信息
        /// </summary>
        public List<Nodes> nodes
        {
            get { return _nodes; }
            set { _nodes = value; }
        }
    }

    public class Nodes
    {
        private string _nodecode;
        /// <summary>
        /// 功能模块code
        /// </summary>
        public string nodecode
        {
            get { return _nodecode; }
            set { _nodecode = value; }
        }

        private string _nodename;
        /// <summary>
        /// 功能模块名称
        /// </summary>
        public string nodename
        {
            get { return _nodename; }
            set { _nodename = value; }
        }

        private string _nodevalue;
        /// <summary>
        /// 提取或者修改后的值
        /// </summary>
        public string nodevalue
        {
            get { return _nodevalue; }
            set { _nodevalue = value; }
        }

        /// <summary>
        /// Held as a string, not a bool, so checks must compare against the exact stored text, such
        /// as the "0" the comment mentions.
        /// </summary>
        private string _isrengong;
        /// <summary>
        /// 是否人工审核，如果只有匹配结果没有功能模块是为0
        /// </summary>
        public string isrengong
        {
            get { return _isrengong; }
            set { _isrengong = value; }
        }

        private string _checkresult;
        /// <summary>
        /// 人工审核结果（仅提取属性无意义）
        /// </summary>
        public string checkresult
        {
            get { return _checkresult; }
            set { _checkresult = value; }
        }

        private string _WordName;
        /// <summary>
        /// 报错前置区命令-解释类型
        /// </summary>
        public string WordName
        {
            get { return _WordName; }
            set { _WordName = value; }
        }
    }

    /// <summary>
    /// No other type in this file references this one; it stands alone as a triple of key name,
    /// value and unit.
    /// </summary>
    public class NodeValues
    {
        private string _keyname;
        /// <summary>
        /// 键名
        /// </summary>
        public string keyname
        {
            get { return _keyname; }
            set { _keyname = value; }
        }

        private string _kvalue;
        /// <summary>
        /// 值
        /// </summary>
        public string kvalue
        {
            get { return _kvalue; }
            set { _kvalue = value; }
        }

        private string _kvunit;
        /// <summary>
        /// 单位
        /// </summary>
        public string kvunit
        {
            get { return _kvunit; }
            set { _kvunit = value; }
        }
    }
}
