using System;




 

namespace RenmeTra.Bizlogic.Core.Entities

{
    /// <summary>

    /// tb_工具软件基础表

    /// </summary>

    [Serializable]

    public class SoftBasicInfo

    {

 

        /// <summary>

        /// ID

        /// </summary>

        private int? _id;

        /// <summary>

        /// ID

        /// </summary>

        public int? ID

        {

            // A null ID means the record has no ID assigned yet; the getter and setter add no
            // checks, so any value, null included, is stored as given.
            get { return _id; }

            set { _id = value; }

        }

        /// <summary>

        /// 软件英文名称

        /// </summary>

        private string _software;

        /// <summary>

        /// 软件英文名称

        /// </summary>

        public string SoftWare

        {

            get { return _software; }

            set { _software = value; }

        }

        /// <summary>

        /// 软件中文名称

        /// </summary>

        private string _softname;

        /// <summary>

        /// 软件中文名称

        /// </summary>

        public string Softname

        {

            get { return _softname; }

            set { _softname = value; }

        }

        /// <summary>

        /// 版本号

        /// </summary>

        private string _banbenhao;

        /// <summary>

        /// 版本号

        /// </summary>

        public string BanBenHao

        {

            get { return _banbenhao; }

            set { _banbenhao = value; }

        }

        /// <summary>

        /// 发版日期

        /// </summary>

        private DateTime _fayingdate;

        /// <summary>

        /// 发版日期

        /// </summary>

        public DateTime FaYingDate

        {

            // DateTime is a value type, so an instance that was never set holds DateTime.MinValue,
            // not null; test for that value before treating it as a real release date.
            get { return _fayingdate; }

            set { _fayingdate = value; }

        }

        /// <summary>

        /// CA域名

        /// </summary>

        private string _webservice;

        /// <summary>

        /// CA域名

        /// </summary>

        public string WebService

        {

            get { return _webservice; }

            set { _webservice = value; }

        }

        /// <summary>

        /// CAip

        /// </summary>

        private string _webserviceip;

        /// <summary>

        /// CAip

        /// </summary>

        public string WebServiceIP

        {

            // WebServiceIP1 and WebServiceIP2 sit beside this address as separate fields; nothing
            // in this class chooses among them or checks their format.
            get { return _webserviceip; }

            set { _webserviceip = value; }

        }

        /// <summary>

        /// 备用CAip1

        /// </summary>

        private string _webserviceip1;

        /// <summary>

        /// 备用CAip1

        /// </summary>

        public string WebServiceIP1

        {

            get { return _webserviceip1; }

            set { _webserviceip1 = value; }

        }

        /// <summary>

        /// 备用CAip2

        /// </summary>

        private string _webserviceip2;

        /// <summary>

        /// 备用CAip2

        /// </summary>

        public string WebServiceIP2

        {

            get { return _webserviceip2; }

            set { _webserviceip2 = value; }

        }

        /// <summary>

        /// 附属程序(每个程序用|分开)"EpDesktopToolbar|EpDesktopToolbar"

        /// </summary>

        private string _extendfilename;

        /// <summary>

        /// 附属程序(每个程序用|分开)"EpDesktopToolbar|EpDesktopToolbar"

        /// </summary>

        public string ExtendFileName

        {

            // Several program names are packed into one string with '|' between them, so a
            // consumer has to split on that character; an empty or null value gives no entries.
            get { return _extendfilename; }

            set { _extendfilename = value; }

        }

        /// <summary>

        /// 招标保存包格式"标书(*ECONZB)|*.ECONZB

        /// </summary>

        private string _econzbfilefilter;

        /// <summary>

        /// 招标保存包格式"标书(*ECONZB)|*.ECONZB

        /// </summary>

        public string EconZBFileFilter

        {

            // The text takes the "description|pattern" form used by file-dialog filters, so the
            // '|' between the two parts must be kept.
            get { return _econzbfilefilter; }

            set { _econzbfilefilter = value; }

        }

        /// <summary>

        /// 投标保存包格式""标书(*ECONTB)|*.ECONTB

        /// </summary>

        private string _econtbfilefilter;

        /// <summary>

        /// 投标保存包格式""标书(*ECONTB)|*.ECONTB

        /// </summary>

        public string EconTBFileFilter

        {

            get { return _econtbfilefilter; }

            set { _econtbfilefilter = value; }

        }

        /// <summary>

        /// OCX的版本号

        /// </summary>

        private string _softocxversion;

        /// <summary>

        /// OCX的版本号

        /// </summary>

        public string SoftOcxVersion

        {

            get { return _softocxversion; }

            set { _softocxversion = value; }

        }

        /// <summary>

        /// PDF不可修改的文件后缀指定(NotModifyFile.pdf专用文件)

        /// </summary>

        private string _filefilter;

        /// <summary>

        /// PDF不可修改的文件后缀指定(NotModifyFile.pdf专用文件)

        /// </summary>

        public string FileFilter

        {

            get { return _filefilter; }

            set { _filefilter = value; }

        }

        /// <summary>

        /// "PDF编号(WORD合并PDF in house异常错误码)

        /// </summary>

        private string _pdfnumber;

        /// <summary>

        /// "PDF编号(WORD合并PDF in house异常错误码)

        /// </summary>

        public string PDFNumber

        {

            get { return _pdfnumber; }

            set { _pdfnumber = value; }

        }

        /// <summary>

        ///  “Template.dotx”

        /// </summary>

        private string _daoru;

        /// <summary>

        ///  “Template.dotx”

        /// </summary>

        public string DaoRu

        {

            get { return _daoru; }

            set { _daoru = value; }

        }

        /// <summary>

        ///  “laiyuan;

        /// </summary>

        private string _zbdaoru;

        /// <summary>

        ///  “laiyuan;

        /// </summary>

        public string ZBDaoRu

        {

            get { return _zbdaoru; }

            set { _zbdaoru = value; }

        }

        /// <summary>

        /// 13.5.0116.2

        /// </summary>

        private string _softcadversion;

        /// <summary>

        /// 13.5.0116.2

        /// </summary>

        public string SoftCADVersion

        {

            get { return _softcadversion; }

            set { _softcadversion = value; }

        }

        /// <summary>

        /// 13.4.0.10

        /// </summary>

        private string _datafileversion;

        /// <summary>

        /// 13.4.0.10

        /// </summary>

        public string DataFileVersion

        {

            get { return _datafileversion; }

            set { _datafileversion = value; }

        }

        /// <summary>

        /// CA初始化类型 0ca广西 1ca中心 2广东天威

        /// </summary>

        private int _cainittype;

        /// <summary>

        /// CA初始化类型 0ca广西 1ca中心 2广东天威

        /// </summary>

        public int CAInitType

        {

            // Plain int with no range check; the summary lists only 0, 1 and 2, and any other
            // number is stored without complaint.
            get { return _cainittype; }

            set { _cainittype = value; }

        }

        /// <summary>

        /// 是否广东全章类型

        /// </summary>

        private int _useqianzhangtype;

        /// <summary>

        /// 是否广东全章类型

        /// </summary>

        public int UseQianZhangType

        {

            // Stored as an int flag, not a bool, so callers have to agree on which numbers mean
            // yes and no.
            get { return _useqianzhangtype; }

            set { _useqianzhangtype = value; }

        }

        /// <summary>

        /// 是否需要读取狗

        /// </summary>

        private int _isneedcadognum;

        /// <summary>

        /// 是否需要读取狗

        /// </summary>

        public int IsNeedCADogNum

        {

            // Flag held as an int, like UseQianZhangType; an unset instance reads 0.
            get { return _isneedcadognum; }

            set { _isneedcadognum = value; }

        }

        /// <summary>

        /// 下载工具全路径 http://web:port/应用/下载/aaa.exe

        /// </summary>

        private string _tooladdress;

        /// <summary>
        /// Holds a full download URL; it is stored as given, with no parsing or validation.
        /// </summary>
        public string ToolAddress

        {

            get { return _tooladdress; }

            set { _tooladdress = value; }

        }

    }

}
