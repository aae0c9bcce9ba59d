using System;
using System.Text;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;

namespace AlvorioWinLib.Common.GMCryptoUti
{
    /// <summary>SM2 public-key encryption (GB/T 32918) on the sm2p256v1 curve.</summary>
    public class SM2Utils
    {
        /// <summary>
        /// Encrypts the UTF-8 text with the public key given as hex of the uncompressed point ("04"+X+Y, or X+Y).
        /// Returns lower-case hex of C1C3C2 (C1 = uncompressed point with 04, C3 = SM3 hash, C2 = cipher text).
        /// </summary>
        public static string EncryptNew(string plainText, string publicKeyHex)
        {
            string hex = publicKeyHex.Trim();
            if (hex.Length == 128) hex = "04" + hex;
            X9ECParameters curve = GMNamedCurves.GetByName("sm2p256v1");
            var domain = new ECDomainParameters(curve.Curve, curve.G, curve.N, curve.H);
            var key = new ECPublicKeyParameters(curve.Curve.DecodePoint(Hex.Decode(hex)), domain);

            var engine = new SM2Engine();
            engine.Init(true, new ParametersWithRandom(key, new SecureRandom()));
            byte[] data = Encoding.UTF8.GetBytes(plainText);
            byte[] c1c2c3 = engine.ProcessBlock(data, 0, data.Length);

            int c1 = c1c2c3.Length - data.Length - 32;
            byte[] c1c3c2 = new byte[c1c2c3.Length];
            Array.Copy(c1c2c3, 0, c1c3c2, 0, c1);
            Array.Copy(c1c2c3, c1 + data.Length, c1c3c2, c1, 32);
            Array.Copy(c1c2c3, c1, c1c3c2, c1 + 32, data.Length);
            return Hex.ToHexString(c1c3c2);
        }
    }
}
