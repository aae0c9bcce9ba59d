// Stand-in for the CA device object of the AlvorioCaDotNet library. No certificate device is
// attached on this machine: initialisation fails, every certificate read gives an empty value and
// signing, verifying or decrypting is refused.
using System;

namespace AlvorioCaDotNet
{
    public class CABase
    {
        public enum LogLevel { Info, Warn, Down_Req, Up_Rsp }

        public delegate void LogInfoHandler(LogLevel loglevel, string info);

        public event LogInfoHandler LogInfo;

        private readonly int m_CAType;

        /// <summary>The CA type this device object was made for.</summary>
        public int CAType() => m_CAType;

        public CABase(int caType = 0)
        {
            m_CAType = caType;
        }

        protected void Log(LogLevel level, string info) => LogInfo?.Invoke(level, info);

        /// <summary>0 = device ready; the stand-in finds no device and answers -1.</summary>
        public virtual int CAInit(int caType)
        {
            Log(LogLevel.Warn, "未检测到CA设备");
            return -1;
        }

        public virtual int CertInit(int certType, string pin, string ext) => -1;

        public virtual int CheckUserPin(string pwd) => -1;

        public virtual string GetCertSN() => "";
        public virtual string GetCertUnitName() => "";
        public virtual string GetCertConext() => "";
        public virtual string GetCertEncrypt() => "";
        public virtual string GetDeviceNum() => "";
        public virtual string GetCertSKID() => "";
        public virtual string GetCertValidDate() => "";
        public virtual string GetCertDN(string oid) => "";
        public virtual string GetCertSubject() => "";
        public virtual string GetIssuer() => "";
        public virtual string GetCertImg() => "";
        public virtual string GetSealInfo(string ext) => "";

        public virtual string SignData(string data, short mode) => throw new InvalidOperationException("未检测到CA设备，无法签名");
        public virtual string GetDecryptSK(string data) => throw new InvalidOperationException("未检测到CA设备，无法解密");
        public virtual string GetEncryptSK(string data, string certPath) => throw new InvalidOperationException("未检测到CA设备，无法加密");
        public virtual string DataVerify(string org, string cert, string signed, short mode, string ext, short a, short b) => throw new InvalidOperationException("未检测到CA设备，无法验证签名");
    }

    /// <summary>Factory of the CA library: gives the device object for a CA type.</summary>
    public static class AlvoRioCA
    {
        public static CABase GetCAInstance(int caType) => new CABase(caType);

        /// <summary>Opens the certificate of the default device: none is attached (-1).</summary>
        public static int EpCertInit(int certType, string pin, string ext) => -1;

        public static string GetCertSN() => "";

        /// <summary>MAC address of this machine (the mode only changes the format on the device library).</summary>
        public static string GetiWebOAMac(object macMode) => ComFunction.GetMRMac();

        public static string GetMac(object macMode) => ComFunction.GetMRMac();

        public static string GetiWebOAIp() => GetActiveIp();

        /// <summary>First IPv4 address of a working network card.</summary>
        public static string GetActiveIp()
        {
            foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up || nic.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                    continue;
                foreach (var addr in nic.GetIPProperties().UnicastAddresses)
                    if (addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        return addr.Address.ToString();
            }
            return "";
        }

        /// <summary>Hard disk serial read by the device driver: no driver here, so empty.</summary>
        public static string EpGetHardDiskID() => "";

        public static string GetHostName() => Environment.MachineName;

        /// <summary>Version of the installed CA driver of an area: none is installed.</summary>
        public static string GetDriverVersion(object dqCode) => "";
    }
}
