using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlvorioCaDotNet;
using AlvorioCaDotNet.TBFile;
using RenmeTra.Bizlogic.Core.Contracts;

namespace RenmeTra.Bizlogic.@global
{
    /// <summary>
    /// CA 操作：通过 CA 库的设备对象（cbase）读取证书、签名和解密
    /// </summary>
    public class TBCABase : ITBCABase
    {
        protected ITBContext context;

        public CABase cbase { get; set; }
        public string CertUnitName { get; set; }

        /// <summary>
        /// 0 未初始化成功，1 已初始化
        /// </summary>
        public int IsCAInit { get; set; }

        /// <summary>
        /// 0 证书未初始化成功，1 已初始化
        /// </summary>
        public int IsCertInit { get; set; }

        public string CertValidDate { get; set; }
        /// <summary>
        /// 0 without a context. It is read from the base database on every access, so a changed
        /// BasicDB changes the type that CAInit checks.
        /// </summary>
        public int CAType => context?.BasicDB.Bid_CAType ?? 0;
        public bool IsEBUSCA => context != null && CAType == context.BasicDB.EBUS_CAType;
        public bool IsReload { get; set; }

        public void Init(ITBContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// 按基础库的 CA 类型打开设备，成功返回 true
        /// </summary>
        public bool CAInit()
        {
            // A new device object is taken when none exists, a reload was requested, or the
            // configured CA type differs from the device's. Both init flags restart, so the
            // certificate is read again.
            if (cbase == null || IsReload || cbase.CAType() != CAType)
            {
                cbase = AlvoRioCA.GetCAInstance(CAType);
                IsReload = false;
                IsCAInit = 0;
                IsCertInit = 0;
            }
            // The library reports success as 0. A failed open leaves IsCAInit at 0, so the next
            // call tries again, and a success is not repeated.
            if (IsCAInit == 0)
                IsCAInit = cbase.CAInit(CAType) == 0 ? 1 : 0;
            return IsCAInit == 1;
        }

        /// <summary>
        /// PlatFormCode is filled only when the context is a TBContext with platform info. Missing
        /// values become empty strings.
        /// </summary>
        public Dictionary<string, string> CAParamInstance()
        {
            return new Dictionary<string, string>
            {
                { "CAType", CAType.ToString() },
                { "KeyType", context?.BasicDB.Bid_KeyType ?? "" },
                { "MP_ActiveCodeURL", context?.BasicDB.MP_ActiveCodeURL ?? "" },
                { "PlatFormCode", (context as TBContext)?.PrefecturePlatformInfo?.platformcode ?? "" },
            };
        }

        /// <summary>
        /// The same parameters, with CAType replaced by the EBUS type.
        /// </summary>
        public Dictionary<string, string> EBUSCAParams()
        {
            var param = CAParamInstance();
            param["CAType"] = context?.BasicDB.EBUS_CAType.ToString() ?? "";
            return param;
        }

        /// <summary>
        /// 设备可用且证书初始化成功
        /// </summary>
        public bool CheckCert()
        {
            if (!CAInit())
                return false;
            // Cached like CAInit. Unit name and valid date are refreshed on every successful
            // check.
            if (IsCertInit == 0)
                IsCertInit = cbase.CertInit(0, "", "") == 0 ? 1 : 0;
            if (IsCertInit == 1)
            {
                CertUnitName = cbase.GetCertUnitName();
                CertValidDate = cbase.GetCertValidDate();
            }
            return IsCertInit == 1;
        }

        /// <summary>
        /// -1 when the device cannot be opened; otherwise the library's result.
        /// </summary>
        public int CheckUserPin(string pwd)
        {
            return CAInit() ? cbase.CheckUserPin(pwd) : -1;
        }

        public RtnMsg CreateTBFile(Dictionary<string, string> dicParam)
        {
            return CheckCert() ? RtnMsg.Error("0", "CA库不支持生成投标文件") : RtnMsg.Error("0", "未检测到CA证书");
        }

        public RtnMsg CreateZBFile(Dictionary<string, string> dicParam)
        {
            return CheckCert() ? RtnMsg.Error("0", "CA库不支持生成招标文件") : RtnMsg.Error("0", "未检测到CA证书");
        }

        /// <summary>
        /// Same as EntityCAInit: drops the cached state and opens the device again at once.
        /// </summary>
        public void EMPCAInit()
        {
            ReInitCA();
            CAInit();
        }

        public void EntityCAInit()
        {
            ReInitCA();
            CAInit();
        }

        public string EncryptStr(string pwd)
        {
            // Every certificate operation goes through CheckCert, so without a device or
            // certificate it returns an empty string instead of throwing.
            return CheckCert() ? cbase.GetEncryptSK(pwd, "") : "";
        }

        public string EpSignData(string strData, string CurrentAcion = "")
        {
            return CheckCert() ? cbase.SignData(strData, 0) : "";
        }

        public string[] EpSignData(string[] strData, string CurrentAcion = "")
        {
            // Each element repeats the certificate check.
            return strData.Select(s => EpSignData(s, CurrentAcion)).ToArray();
        }

        public string GetCertConext() => CheckCert() ? cbase.GetCertConext() : "";
        public string GetCertDN(string OID) => CheckCert() ? cbase.GetCertDN(OID) : "";
        public string GetCertEncrypt() => CheckCert() ? cbase.GetCertEncrypt() : "";
        public string GetCertImg() => CheckCert() ? cbase.GetCertImg() : "";
        public string GetCertSKID() => CheckCert() ? cbase.GetCertSKID() : "";
        public string GetCertSN() => CheckCert() ? cbase.GetCertSN() : "";
        public string GetCertSubject() => CheckCert() ? cbase.GetCertSubject() : "";
        public string GetCertUnitName() => CheckCert() ? CertUnitName : "";
        public string GetCertValidDate() => CheckCert() ? CertValidDate : "";
        public string GetIssuer() => CheckCert() ? cbase.GetIssuer() : "";
        public string GetUnitOrgNum() => CheckCert() ? cbase.GetCertDN("2.5.4.97") : "";
        public string GetRecognitionInfo(string key) => CheckCert() ? cbase.GetCertDN(key) : "";

        public string GetDecryptSK(string strData)
        {
            return CheckCert() ? cbase.GetDecryptSK(strData) : "";
        }

        /// <summary>
        /// 机器码：网卡地址与计算机名的哈希
        /// </summary>
        public string GetCurrentMachineKey(AlvorioCAType.EpCreateTBFileHashMode algorithm = AlvorioCAType.EpCreateTBFileHashMode.HashMode_Sha1)
        {
            // The hash helper takes a file path, so the MAC text and machine name go through a
            // temp file. The file is deleted even when hashing throws.
            string tmp = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(tmp, AlvorioCaDotNet.ComFunction.GetMRMac() + Environment.MachineName, Encoding.UTF8);
                return AlvorioCaDotNet.ComFunction.HashFile(tmp, algorithm);
            }
            finally
            {
                System.IO.File.Delete(tmp);
            }
        }

        public string GetCurrentMachineKey2() => GetCurrentMachineKey(AlvorioCAType.EpCreateTBFileHashMode.HashMode_Sha256);

        /// <summary>
        /// The SHA-1 and SHA-256 keys, joined by '|'.
        /// </summary>
        public string GetCurrentMachineKeyAll() => GetCurrentMachineKey() + "|" + GetCurrentMachineKey2();

        public string HashFile(string strFileName)
        {
            return AlvorioCaDotNet.ComFunction.HashFile(strFileName, AlvorioCAType.EpCreateTBFileHashMode.Normal);
        }

        /// <summary>
        /// 清除 CA 缓存，下次使用时重新打开设备
        /// </summary>
        public void ReInitCA()
        {
            // IsReload makes the next CAInit take a new device object. ResetState alone keeps the
            // device and only forces initialisation again.
            IsReload = true;
            ResetState();
        }

        public void ResetState()
        {
            IsCAInit = 0;
            IsCertInit = 0;
            CertUnitName = "";
            CertValidDate = "";
        }

        public void ResetTypeByRecognitionInfo()
        {
            ReInitCA();
        }
    }
}
