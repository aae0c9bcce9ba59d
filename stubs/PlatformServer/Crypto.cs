// Part of the platform server stand-in (see Program.cs): opens the SM2-encrypted usercommon bodies and checks
// their SM3 "sign" the way the client makes them (sorted k=v&...&appsecret=<secret>, SM3, lower hex).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace PlatformServer
{
    public static class Crypto
    {
        /// <summary>Decrypts an SM2 ciphertext given as hex or Base64 (C1C3C2 or C1C2C3, C1 with or without 04).</summary>
        public static string Sm2Decrypt(string cipher, string privateKeyHex)
        {
            cipher = cipher.Trim();
            byte[] data = IsHex(cipher) ? FromHex(cipher) : Convert.FromBase64String(cipher);
            if (data[0] != 0x04) data = new byte[] { 0x04 }.Concat(data).ToArray();
            var x9 = GMNamedCurves.GetByName("sm2p256v1");
            var key = new ECPrivateKeyParameters(new BigInteger(privateKeyHex, 16), new ECDomainParameters(x9.Curve, x9.G, x9.N, x9.H));
            Exception last = null;
            // SM2Engine reads C1C2C3; a C1C3C2 text is tried as well, re-ordered (C1 = 65 bytes, C3 = 32 bytes).
            var reordered = data.Length > 97 ? data.Take(65).Concat(data.Skip(97)).Concat(data.Skip(65).Take(32)).ToArray() : data;
            foreach (var candidate in new[] { reordered, data })
            {
                try
                {
                    var engine = new SM2Engine();
                    engine.Init(false, key);
                    return Encoding.UTF8.GetString(engine.ProcessBlock(candidate, 0, candidate.Length));
                }
                catch (Exception ex) { last = ex; }
            }
            throw new InvalidOperationException("SM2 body does not open with the server key: " + last?.Message);
        }

        /// <summary>A fresh SM2 key pair: public key as "04"+X+Y hex (what the client is given), private key hex (what the server is given).</summary>
        public static void NewSm2KeyPair(out string publicKeyHex, out string privateKeyHex)
        {
            var x9 = GMNamedCurves.GetByName("sm2p256v1");
            var gen = new ECKeyPairGenerator();
            gen.Init(new ECKeyGenerationParameters(new ECDomainParameters(x9.Curve, x9.G, x9.N, x9.H), new SecureRandom()));
            var pair = gen.GenerateKeyPair();
            publicKeyHex = string.Concat(((ECPublicKeyParameters)pair.Public).Q.GetEncoded(false).Select(b => b.ToString("X2")));
            privateKeyHex = ((ECPrivateKeyParameters)pair.Private).D.ToString(16);
        }

        public static string Sign(IDictionary<string, string> paras, string appSecret)
        {
            var keys = paras.Keys.Where(k => k != "sign").ToArray();
            Array.Sort(keys, string.CompareOrdinal);
            var text = string.Join("&", keys.Select(k => k + "=" + paras[k])) + "&appsecret=" + appSecret;
            var bytes = Encoding.UTF8.GetBytes(text);
            var sm3 = new SM3Digest();
            sm3.BlockUpdate(bytes, 0, bytes.Length);
            var hash = new byte[sm3.GetDigestSize()];
            sm3.DoFinal(hash, 0);
            return string.Concat(hash.Select(b => b.ToString("x2")));
        }

        static bool IsHex(string s) => s.Length % 2 == 0 && s.All(Uri.IsHexDigit);

        static byte[] FromHex(string s)
        {
            var b = new byte[s.Length / 2];
            for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(s.Substring(i * 2, 2), 16);
            return b;
        }
    }
}
