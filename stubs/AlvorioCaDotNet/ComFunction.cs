// Stand-in for AlvorioCaDotNet.ComFunction of the CA device library: the file hash and the MAC address are computed for real.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Digests;

namespace AlvorioCaDotNet
{
    public class AlvorioCAType
    {
        /// <summary>Hash used for bid files; values match AlvorioWinLib CryptData.HashMode.</summary>
        public enum EpCreateTBFileHashMode
        {
            HashMode_Sha1 = 0,
            HashMode_MD5 = 1,
            HashMode_Sha256 = 2,
            HashMode_SM3 = 3,
            /// <summary>The hash the project store keeps in TBFiles.Ehash (SHA-256).</summary>
            Normal = HashMode_Sha256
        }
    }

    public static class ComFunction
    {
        /// <summary>Upper-case hex hash of a file.</summary>
        public static string HashFile(string strFileName, AlvorioCAType.EpCreateTBFileHashMode mode)
        {
            byte[] hash;
            using (FileStream fs = File.OpenRead(strFileName))
            {
                switch (mode)
                {
                    case AlvorioCAType.EpCreateTBFileHashMode.HashMode_Sha1:
                        using (var h = SHA1.Create()) hash = h.ComputeHash(fs);
                        break;
                    case AlvorioCAType.EpCreateTBFileHashMode.HashMode_MD5:
                        using (var h = MD5.Create()) hash = h.ComputeHash(fs);
                        break;
                    case AlvorioCAType.EpCreateTBFileHashMode.HashMode_SM3:
                        var sm3 = new SM3Digest();
                        byte[] buf = new byte[81920];
                        int n;
                        while ((n = fs.Read(buf, 0, buf.Length)) > 0) sm3.BlockUpdate(buf, 0, n);
                        hash = new byte[sm3.GetDigestSize()];
                        sm3.DoFinal(hash, 0);
                        break;
                    default:
                        using (var h = SHA256.Create()) hash = h.ComputeHash(fs);
                        break;
                }
            }
            return BitConverter.ToString(hash).Replace("-", "");
        }

        /// <summary>MAC address of the first working network card (empty when none).</summary>
        public static string GetMRMac()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6)
                .OrderByDescending(n => n.OperationalStatus == OperationalStatus.Up)
                .FirstOrDefault();
            return nic == null ? "" : string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }
    }
}
