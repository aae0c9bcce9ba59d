/*
 * Service classes that each fetch one piece of tool or component information through GetUserArea
 * from the inherited base. Each Do override builds a parameter dictionary with a "methodname"
 * entry and sends it with the same two route strings, then reads named keys from the returned
 * dictionary into properties. Do returns true on success. On failure it returns false and usually
 * leaves a message or the exception text in _exceptionInfo. Service_DownZTBCore derives from a
 * different Service_Base from the other classes.
 */
using Alvorio.ZTBIntelligentEvaluation.Entity;
using RenmeTra.Login.Service.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Services
{
    /// <summary>
    /// 下载清标工具
    /// </summary>
    public class Service_DownQB : Service_Base
    {
        /// <summary>
        /// Starts as an empty list in the constructor and is replaced only when a response with
        /// non-empty "info" is deserialized.
        /// </summary>
        private List<DllInfo> _dllInfos;
        public List<DllInfo> DllInfos
        {
            get
            {
                return _dllInfos;
            }
        }

        public Service_DownQB(Dictionary<string, object> arguments) : base(arguments)
        {
            _dllInfos = new List<DllInfo>();
        }

        protected override bool Do()
        {
            try
            {
                // Reading _arguments["version"] throws if the key is missing; the catch below
                // turns that into false with the exception text.
                var parameters = new Dictionary<string, string>() { { "methodname", "methodname" }, { "version", Convert.ToString(_arguments["version"]) } };
                var dic = GetUserArea("seconddinglists", "addinfo", parameters);

                if (dic.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dic["info"].ToString()))
                    {
                        // The "info" value is JSON for a list of DllInfo. A missing "info" key
                        // throws inside the try and ends as false.
                        _dllInfos = JsonConvert.DeserializeObject<List<DllInfo>>(dic["info"].ToString());

                        return true;
                    }
                }
                else
                {
                    _exceptionInfo = "下载工具包出现异常";
                    return false;
                }
            }
            catch (Exception er)
            {
                _exceptionInfo = er.ToString();
                return false;
            }

            // This is reached when the response has entries but "info" is empty, and it returns
            // false without setting _exceptionInfo.
            return false;
        }
    }

    /// <summary>
    /// 获取暗标工具信息
    /// </summary>
    public class Service_DownQBToolAnBiao : Service_Base
    {
        private string anbiaoInfo; //暗标文件信息
        public string AnBiaoInfo
        {
            get { return anbiaoInfo; }
            set { anbiaoInfo = value; }
        }

        private string anbiaoVersion; //暗标版本
        public string AnBiaoVersion
        {
            get { return anbiaoVersion; }
            set { anbiaoVersion = value; }
        }
        /// <summary>
        /// When non-empty, this value is sent as "isWQBToo" and relaxes the success rule in Do.
        /// </summary>
        private string _isWithOutCnt;

        public string isWithOutCnt
        {
            get { return _isWithOutCnt; }
            set { _isWithOutCnt = value; }
        }

        public Service_DownQBToolAnBiao(Dictionary<string, object> arguments) : base(arguments)
        {
          
        }

        protected override bool Do()
        {          
            try
            {
                //获取暗标dll
                var parameters = new Dictionary<string, string>() { { "methodname", "methodname" }, { "version", Convert.ToString(_arguments["version"]) } };
                if(!string.IsNullOrEmpty(isWithOutCnt))
                {
                    parameters.Add("isWQBToo", isWithOutCnt);
                }
                var dic1 = GetUserArea("seconddinglists", "addinfo", parameters);

                if (dic1.Count > 0)
                {
                    // Each property is assigned only when its key is present, so on a reused
                    // instance a missing key leaves the earlier value in place.
                    if (dic1.ContainsKey("AnBiaoInfo"))
                    {
                        AnBiaoInfo = dic1["AnBiaoInfo"].ToString();
                    }
                    if (dic1.ContainsKey("AnBiaoVersion"))
                    {
                        AnBiaoVersion = dic1["AnBiaoVersion"].ToString();
                    }
                    // Without the flag, a response lacking AnBiaoInfo counts as failure. With the
                    // flag set, any non-empty response succeeds even if AnBiaoInfo is empty.
                    if(string.IsNullOrEmpty(isWithOutCnt) && string.IsNullOrEmpty(AnBiaoInfo))
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    _exceptionInfo = "下载工具包出现异常";
                    return false;
                }
            }
            catch (Exception er)
            {
                _exceptionInfo = er.ToString();
                return false;
            }
        }
    }

    /// <summary>
    /// 获取清标核心组件信息
    /// </summary>
    public class Service_DownZTBCore: Alvorio.QB.QingBiaoService.Service_Base
    {
        private string ztbCoreInfo;
        public string ZTBCoreInfo
        {
            get { return ztbCoreInfo; }
            set { ztbCoreInfo = value; }
        }

        private string ztbCoreVersion;
        public string ZTBCoreVersion
        {
            get { return ztbCoreVersion; }
            set { ztbCoreVersion = value; }
        }

        private string _isWithOutCnt;   
        public string isWithOutCnt
        {
            get { return _isWithOutCnt; }
            set { _isWithOutCnt = value; }
        }
        public Service_DownZTBCore(Dictionary<string, object> arguments) : base(arguments)
        {

        }

        protected override bool Do()
        {
            try
            {
                // Unlike the other services, no version is sent; the component details come back
                // under "backinfo" and "version".
                var parameters = new Dictionary<string, string>() { { "methodname", "methodname" } };
                if (!string.IsNullOrEmpty(isWithOutCnt))
                {
                    parameters.Add("isWQBToo", isWithOutCnt);
                }
                var dic1 = GetUserArea("seconddinglists", "addinfo", parameters);

                if (dic1.Count > 0)
                {
                    if (dic1.ContainsKey("backinfo"))
                    {
                        ZTBCoreInfo = dic1["backinfo"].ToString();
                    }
                    if (dic1.ContainsKey("version"))
                    {
                        ZTBCoreVersion = dic1["version"].ToString();
                    }
                    // The same rule as the anonymous-bid service applies: the info must be present
                    // unless isWithOutCnt is set.
                    if (string.IsNullOrEmpty(isWithOutCnt) && string.IsNullOrEmpty(ZTBCoreInfo))
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    _exceptionInfo = "下载工具包出现异常";
                    return false;
                }
            }
            catch (Exception er)
            {
                _exceptionInfo = er.ToString();
                return false;
            }
        }
    }

    /// <summary>
    /// 获取清标工具初始信息
    /// </summary>
    public class Service_InitInfo : RenmeTra.Login.Service.Services.Service_Base
    {
        public List<QingBiaoInfo> _qingbiaoInfos;
        /// <summary>
        /// Do never reads the arguments dictionary, so this constructor can pass null.
        /// </summary>
        public Service_InitInfo() :base(null)
        {
           
        }

        public Service_InitInfo(Dictionary<string, object> arguments) : base(arguments)
        {
        }

        public List<QingBiaoInfo> QingBiaoInfos
        {
            get
            {
                return _qingbiaoInfos;
            }
        }

        protected override bool Do()
        {
            // Reset on every call, so a failed call leaves an empty list rather than the previous
            // result.
            _qingbiaoInfos = new List<QingBiaoInfo>();
            try
            {
                var parameters = new Dictionary<string, string>() { { "methodname", "methodname" } };
                var dic = GetUserArea("seconddinglists", "addinfo", parameters);

                if (dic.Count > 0)
                {
                    // A missing "QingBiaoTypeInfoList" key throws and is caught as failure. A list
                    // that deserializes with no items also returns false, but leaves
                    // _exceptionInfo unchanged.
                    _qingbiaoInfos = JsonConvert.DeserializeObject<List<QingBiaoInfo>>(dic["QingBiaoTypeInfoList"].ToString());

                    if (_qingbiaoInfos.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    _exceptionInfo = "索引等信息获取为空。";
                    return false;
                }
            }
            catch (Exception er)
            {
                _exceptionInfo = er.ToString();
                return false;
            }
        }
    }
}
