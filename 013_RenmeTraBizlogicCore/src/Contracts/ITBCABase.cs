using AlvorioCaDotNet;
using AlvorioCaDotNet.TBFile;
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// Certificate-device operations used for signing, encryption and building bid files.
    /// </summary>
    public interface ITBCABase
    {
        #region 属性
        /// <summary>
        /// Underlying CA library object; the members below work through it.
        /// </summary>
        CABase cbase { get; set; }

        /// <summary>
        /// 证书持有单位
        /// </summary>
        string CertUnitName { get; set; }

        /// <summary>
        /// IsCA是否已经初始化  0 未初始化成功   1 已经初始化成功
        /// </summary>
        int IsCAInit { get; set; }

        /// <summary>
        /// IsCert证书是否有效初始化  0 未初始化成功   1 已经初始化成功
        /// </summary>
        int IsCertInit { get; set; }

        /// <summary>
        /// 证书有效日期
        /// </summary>
        string CertValidDate { get; set; }

        /// <summary>
        /// CA类型
        /// </summary>
        int CAType { get; }

        /// <summary>
        /// EbusCA
        /// </summary>
        bool IsEBUSCA { get; }

        /// <summary>
        /// Set when the CA state has to be loaded again.
        /// </summary>
        bool IsReload { get; set; }
        #endregion

        /// <summary>
        /// Takes the shared context before any CA call is made.
        /// </summary>
        void Init(ITBContext context);

        /// <summary>
        /// 如果存在CA数字整数则初始化CA,并且设置IsCAInit状态
        /// </summary>
        /// <returns>是否CA初始化</returns>
        bool CAInit();

        /// <summary>
        /// 参数实例化
        /// </summary>
        /// <returns>实例化的参数</returns>
        Dictionary<string, string> CAParamInstance();

        /// <summary>
        /// 检查证书是否有效
        /// </summary>
        /// <returns></returns>
        bool CheckCert();

        /// <summary>
        /// 验证CA密码是否正确
        /// 0-检测CA不正确
        /// 1-密码不正确
        /// 2-密码正确
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        int CheckUserPin(string pwd);

        /// <summary>
        /// CA生成标准投标、澄清答疑文件
        /// </summary>
        /// <returns></returns>
        RtnMsg CreateTBFile(Dictionary<string, string> dicParam);

        /// <summary>
        /// Parameters for the EbusCA mode.
        /// </summary>
        Dictionary<string, string> EBUSCAParams();

        /// <summary>
        /// Sets up the EMPCA mode.
        /// </summary>
        void EMPCAInit();

        /// <summary>
        /// Encrypts pwd with the current certificate.
        /// </summary>
        string EncryptStr(string pwd);

        /// <summary>
        /// Sets up the entity CA mode.
        /// </summary>
        void EntityCAInit();

        /// <summary>
        /// CurrentAcion labels the action being signed.
        /// </summary>
        string EpSignData(string strData, string CurrentAcion = "");

        /// <summary>
        /// Batch form; returns one signature for each input, in the same order.
        /// </summary>
        string[] EpSignData(string[] strData, string CurrentAcion = "");

        /// <summary>
        /// 获取证书上下文
        /// </summary>
        /// <returns>返回证书上下文</returns>
        string GetCertConext();

        /// <summary>
        /// Gives the subject DN field named by OID.
        /// </summary>
        string GetCertDN(string OID);

        /// <summary>
        /// Gives the certificate encryption data.
        /// </summary>
        string GetCertEncrypt();

        /// <summary>
        /// Gives the certificate image.
        /// </summary>
        string GetCertImg();

        /// <summary>
        /// Gives the subject key identifier of the certificate.
        /// </summary>
        string GetCertSKID();

        /// <summary>
        /// Gives the certificate serial number.
        /// </summary>
        string GetCertSN();

        /// <summary>
        /// Gives the certificate subject.
        /// </summary>
        string GetCertSubject();

        /// <summary>
        /// 获取当前CA证书持有单位
        /// </summary>
        /// <returns></returns>
        string GetCertUnitName();

        /// <summary>
        /// 获取证书的有效期
        /// </summary>
        /// <returns></returns>
        string GetCertValidDate();

        /// <summary>
        /// The hash mode is SHA-1 unless another is passed.
        /// </summary>
        string GetCurrentMachineKey(AlvorioCAType.EpCreateTBFileHashMode algorithm = AlvorioCAType.EpCreateTBFileHashMode.HashMode_Sha1);

        /// <summary>
        /// Another form of the machine key.
        /// </summary>
        string GetCurrentMachineKey2();

        /// <summary>
        /// Gives the machine key in all its forms.
        /// </summary>
        string GetCurrentMachineKeyAll();

        /// <summary>
        /// Decrypts strData with the certificate.
        /// </summary>
        string GetDecryptSK(string strData);

        /// <summary>
        /// Gives the certificate issuer.
        /// </summary>
        string GetIssuer();

        /// <summary>
        /// Reads the named item from the recognition data.
        /// </summary>
        string GetRecognitionInfo(string key);

        /// <summary>
        /// Gives the organisation number held in the certificate.
        /// </summary>
        string GetUnitOrgNum();

        /// <summary>
        /// Returns a hash of the file at strFileName.
        /// </summary>
        string HashFile(string strFileName);

        /// <summary>
        /// 清除CA缓存
        /// </summary>
        void ReInitCA();

        /// <summary>
        /// Resets the init flags to their starting state.
        /// </summary>
        void ResetState();

        /// <summary>
        /// Sets the CA type from the recognition data.
        /// </summary>
        void ResetTypeByRecognitionInfo();

        /// <summary>
        /// Builds a tender package file; CreateTBFile builds a bid file.
        /// </summary>
        RtnMsg CreateZBFile(Dictionary<string, string> dicParam);
    }
}
