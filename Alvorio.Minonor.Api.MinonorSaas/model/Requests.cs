using System;
using System.Collections.Generic;
using Alvorio.Minonor.Api.MinonorSaas.domain;
using Newtonsoft.Json;

namespace Alvorio.Minonor.Api.MinonorSaas.model
{
    // Requests of MinonorSaaSClient. Each private field is sent in the "params" JSON under its own name; a local
    // file named by "filepath" (or by "url" for an upload) is sent along as base64 "filestream".

    [JsonObject(MemberSerialization.Fields)]
    public class ExtractAnBiaoYaoQiuRequest
    {
        /// <summary>
        /// Field names are the wire keys, so renaming one changes the JSON. Unset fields are still
        /// sent, strings as null.
        /// </summary>
        string content;
        public void setContent(string value) => content = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckApplyRequest
    {
        /// <summary>
        /// url also passes through Prepare: when it names an existing local file, that file is sent
        /// as filestream even though this class declares no such field.
        /// </summary>
        string fileguid, filename, uploadtype, url, filetype;
        TBFileCheckApplyExtInfo extinfo;
        public void setFileguid(string value) => fileguid = value;
        public void setFilename(string value) => filename = value;
        /// <summary>1 = the file is uploaded, 2 = the service fetches url.</summary>
        public void setUploadtype(string value) => uploadtype = value;
        public void setUrl(string value) => url = value;
        public void setFiletype(string value) => filetype = value;
        public void setExtinfo(TBFileCheckApplyExtInfo value) => extinfo = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckPointRequest
    {
        string applyguid;
        public void setApplyguid(string value) => applyguid = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckResultRequest
    {
        string applyguid;
        public void setApplyguid(string value) => applyguid = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class PDFCheckRequest
    {
        /// <summary>
        /// A filestream set here is sent as given, and filepath is then not read, though it is
        /// still sent.
        /// </summary>
        string templatetype, filepath, filetype, checktype, datakey, filestream;
        public void setTemplatetype(string value) => templatetype = value;
        public void setFilepath(string value) => filepath = value;
        public void setFiletype(string value) => filetype = value;
        public void setChecktype(string value) => checktype = value;
        public void setDatakey(string value) => datakey = value;
        public void setFilestream(string value) => filestream = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class OcrCheckRequest
    {
        /// <summary>
        /// This class has no filestream field; Prepare adds one from filepath.
        /// </summary>
        string templatetype, filepath, pictype;
        public void setTemplatetype(string value) => templatetype = value;
        public void setFilepath(string value) => filepath = value;
        public void setPictype(string value) => pictype = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class SealRequest
    {
        string fileurl;
        /// <summary>
        /// When unset, needsign is sent as false and the coordinates as 0.
        /// </summary>
        bool needsign;
        int signleftupx, signleftupy, signrightdownx, signrightdowny;
        public void setFileurl(string value) => fileurl = value;
        public void setNeedSign(bool value) => needsign = value;
        public void setSignLeftUpX(int value) => signleftupx = value;
        public void setSignLeftUpY(int value) => signleftupy = value;
        public void setSignRightDownX(int value) => signrightdownx = value;
        public void setSignRightDownY(int value) => signrightdowny = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class NegativeRequest
    {
        /// <summary>
        /// Five calls share this class, and the method called, not this object, picks the endpoint.
        /// </summary>
        string datarowguid, filename, filetype, industrytype, filepath;
        public void setDatarowguid(string value) => datarowguid = value;
        public void setFilename(string value) => filename = value;
        public void setFiletype(string value) => filetype = value;
        public void setIndustrytype(string value) => industrytype = value;
        public void setFilepath(string value) => filepath = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class SensitiveRequest
    {
        string datarowguid, checktype, checktitle, checkcontent;
        /// <summary>
        /// issync is sent as a JSON boolean, false when unset.
        /// </summary>
        bool issync;
        public void setDatarowguid(string value) => datarowguid = value;
        /// <summary>Several check types separated by ';'.</summary>
        public void setChecktype(string value) => checktype = value;
        public void setChecktitle(string value) => checktitle = value;
        public void setCheckcontent(string value) => checkcontent = value;
        public void setIssync(bool value) => issync = value;
        public bool isIssync() => issync;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ModelTempRequest
    {
        /// <summary>
        /// filepath is read into filestream when the file exists, like the other file requests.
        /// </summary>
        string datarowguid, filename, filetype, industrytype, filepath, modeltempname;
        public void setDatarowguid(string value) => datarowguid = value;
        public void setFilename(string value) => filename = value;
        public void setFiletype(string value) => filetype = value;
        public void setIndustrytype(string value) => industrytype = value;
        public void setFilepath(string value) => filepath = value;
        public void setModeltempname(string value) => modeltempname = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ClusterRequest
    {
        /// <summary>
        /// platcode is its own key. The client adds platformcode separately when one is configured,
        /// so both may be sent.
        /// </summary>
        string danweiname, unitorgnum, platcode;
        public void setDanweiname(string value) => danweiname = value;
        public void setUnitorgnum(string value) => unitorgnum = value;
        public void setPlatcode(string value) => platcode = value;
    }

    /// <summary>
    /// This serializes to {}, so the call sends only a configured platformcode.
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class ExchangeRateRequest
    {
    }

    [JsonObject(MemberSerialization.Fields)]
    public class GuidRequest
    {
        string tipinfo, userguid;
        public void setTipinfo(string value) => tipinfo = value;
        public void setUserguid(string value) => userguid = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class EnterpriseRequest
    {
        /// <summary>
        /// These maps go as nested JSON objects, while ChainRequest takes the same keys as JSON
        /// text instead.
        /// </summary>
        ConditionObject conditionmap;
        GridObject gridmap;
        string creditcode, danweitype;
        public void setConditionMap(ConditionObject value) => conditionmap = value;
        public void setGridMap(GridObject value) => gridmap = value;
        public void setCreditCode(string value) => creditcode = value;
        public void setDanweiType(string value) => danweitype = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class SetEnterpriseRequest
    {
        string creditcode, data, rowguid;
        public void setCreditcode(string value) => creditcode = value;
        /// <summary>JSON text of the fields to set.</summary>
        public void setData(string value) => data = value;
        public void setRowguid(string value) => rowguid = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ChainRequest
    {
        /// <summary>
        /// These are sent as string values holding JSON, not as nested objects, so the text is
        /// escaped inside params.
        /// </summary>
        string conditionmap, gridmap;
        /// <summary>JSON text.</summary>
        public void setConditionMap(string value) => conditionmap = value;
        /// <summary>JSON text.</summary>
        public void setGridMap(string value) => gridmap = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class AddSpaceAttachRequest
    {
        /// <summary>
        /// filepath is read into filestream when the file exists.
        /// </summary>
        string attachcode, attachname, filepath, creditcode, danweitype, datatype;
        public void setAttachcode(string value) => attachcode = value;
        public void setAttachname(string value) => attachname = value;
        public void setFilepath(string value) => filepath = value;
        public void setCreditcode(string value) => creditcode = value;
        public void setDanweitype(string value) => danweitype = value;
        public void setDatatype(string value) => datatype = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class DelSpaceAttachRequest
    {
        /// <summary>
        /// This is sent as a JSON array of strings, or null when unset.
        /// </summary>
        List<string> attachlist;
        string creditcode, danweitype, datatype;
        public void setAttachlist(List<string> value) => attachlist = value;
        public void setCreditcode(string value) => creditcode = value;
        public void setDanweitype(string value) => danweitype = value;
        public void setDatatype(string value) => datatype = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TracingSourceRequest
    {
        string targetfield, targettable;
        public void setTargetfield(string value) => targetfield = value;
        public void setTargettable(string value) => targettable = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class AverageJiaoyiRequest
    {
        /// <summary>
        /// The times are sent exactly as set; no date format is applied here.
        /// </summary>
        string starttime, endtime, xiaqucode;
        public void setStarttime(string value) => starttime = value;
        public void setEndtime(string value) => endtime = value;
        public void setXiaqucode(string value) => xiaqucode = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ChainAnnRequest
    {
        string areacode, gonggaotitle, platformcodesearch;
        /// <summary>
        /// Both are 0 when unset.
        /// </summary>
        int pageindex, pagesize;
        /// <summary>
        /// Unset DateTime fields are sent as DateTime.MinValue in Json.NET's ISO form, not left
        /// out.
        /// </summary>
        DateTime publicstarttime, publicendtime;
        public void setAreacode(string value) => areacode = value;
        public void setGonggaotitle(string value) => gonggaotitle = value;
        public void setPageindex(int value) => pageindex = value;
        public void setPagesize(int value) => pagesize = value;
        public void setPlatformcodesearch(string value) => platformcodesearch = value;
        public void setPublicstarttime(DateTime value) => publicstarttime = value;
        public void setPublicendtime(DateTime value) => publicendtime = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ChainAnnDetailRequest
    {
        string gonggaoguid;
        public void setGonggaoguid(string value) => gonggaoguid = value;
    }
}
