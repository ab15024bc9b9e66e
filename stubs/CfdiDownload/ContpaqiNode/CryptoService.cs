// Stand-in for the crypto helpers (ContpaqiNode.CryptoService.Common): AES-256 session keys wrapped with RSA-OAEP-SHA-256 (BouncyCastle, which Mono lacks).
using System;
using System.Linq;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace ContpaqiNode.CryptoService.Common
{
    public enum AsymmetricEncryptionAlgorithm { RSA_OAEP_SHA_256 }

    public static class KeyConversionMethods
    {
        public static AsymmetricKeyParameter PublicKeyFromBase64(string base64Key)
        {
            return PublicKeyFactory.CreateKey(Convert.FromBase64String(base64Key));
        }
    }

    public class CryptoUtils
    {
        public byte[] GenerateSessionKey()
        {
            var key = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(key);
            return key;
        }

        /// <summary>AES-256-CBC with PKCS7 padding; the random IV goes first.</summary>
        public byte[] Encrypt(byte[] data, byte[] sessionKey)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = sessionKey;
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                    return aes.IV.Concat(encryptor.TransformFinalBlock(data, 0, data.Length)).ToArray();
            }
        }

        public byte[] WrapKey(byte[] sessionKey, AsymmetricKeyParameter publicKey, AsymmetricEncryptionAlgorithm algorithm)
        {
            var oaep = new OaepEncoding(new RsaEngine(), new Sha256Digest());
            oaep.Init(true, new ParametersWithRandom(publicKey, new SecureRandom()));
            return oaep.ProcessBlock(sessionKey, 0, sessionKey.Length);
        }
    }
}
