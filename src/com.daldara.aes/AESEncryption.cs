/*
 * Encrypts text to bytes and decrypts it back with one AES key built from a fixed string.
 * Decryption runs only when the caller's guid matches a stored value, ignoring case.
 */
using System;
using javax.crypto;
using javax.crypto.spec;


namespace com.daldara.aes
{
    public class AESEncryption : java.lang.Object
    {
        public AESEncryption()
        {

        }

        /// <summary>
        /// The bytes of this string become the AES key, so their count must be a valid AES key
        /// length, such as 16.
        /// </summary>
        private static String PWD = "<AES-KEY-16BYTE>";

        private static String GUID_SECURITY = "YOUR-SECURITY-GUID";

        public static byte[] encrypt(String texto)
        {
            SecretKeySpec secretKey = new SecretKeySpec(java.lang.String.instancehelper_getBytes(PWD), "AES");
            Cipher cipher = Cipher.getInstance("AES");
            cipher.init(Cipher.ENCRYPT_MODE, secretKey);
            return cipher.doFinal(java.lang.String.instancehelper_getBytes(texto));
        }

        public static String decrypt(byte[] textToDecrypt, String guidSecurity)
        {
            if (java.lang.String.instancehelper_equalsIgnoreCase(guidSecurity, GUID_SECURITY))
            {
                SecretKeySpec secretKey = new SecretKeySpec(java.lang.String.instancehelper_getBytes(PWD), "AES");
                Cipher cipher = Cipher.getInstance("AES");
                cipher.init(Cipher.DECRYPT_MODE, secretKey);
                // The plaintext bytes are turned back into a string with the default charset, the
                // same one encrypt's getBytes uses.
                return java.lang.String.newhelper(cipher.doFinal(textToDecrypt));
            }
            else
            {
                // A guid mismatch returns this message as an ordinary string instead of throwing.
                return "Acceso denegado al metodo";
            }

        }

    }
}
