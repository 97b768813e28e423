/*
 * Encrypts and decrypts strings with Triple DES under a key read as Base64 from Config.CryptorKey,
 * yielding a Base64 string that carries its own IV. Encrypt turns the UTF-8 bytes into ciphertext
 * under a fresh IV and puts that IV in front; Decrypt splits the first 8 bytes off as the IV and
 * decrypts the rest back to text. Both directions must see the same configured key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Lanvatro.B2B.Ecommerce.Settings;

namespace Lanvatro.B2B.Ecommerce
{
    public class Cryptor
    {
        internal static Byte[] HiddenKey = Convert.FromBase64String("UExBQ0VIT0xERVI=");

        public static string Encrypt(string value)
        {
            Byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(value);

            MemoryStream ms = new MemoryStream();

            #region Create a new instance of the TripleDESCryptoServiceProvider class.
            // Create a new instance of the TripleDESCryptoServiceProvider class.

            TripleDES tdes = TripleDES.Create();

            // tdes only supplies the IV here; the encryptor is built from cServiceProvider with
            // tdes.IV, and the same tdes.IV is copied into the output below.
            TripleDESCryptoServiceProvider cServiceProvider = new TripleDESCryptoServiceProvider();
            #endregion
            #region Create a CryptoStream object from the configured key and tdes.IV

            // Create a CryptoStream object from the configured key and tdes.IV. The key is never
            // written to the output.
            CryptoStream cryptoStream = new CryptoStream(ms, cServiceProvider.CreateEncryptor(Convert.FromBase64String(Config.CryptorKey), tdes.IV),
                  CryptoStreamMode.Write);

            #endregion

            #region Start encrypting

            //Writes the final state and clears the buffer.

            cryptoStream.Write(toEncryptArray, 0, toEncryptArray.Length);
            // FlushFinalBlock writes the last padded block; without it the ciphertext would be cut
            // short and Decrypt would fail.
            cryptoStream.FlushFinalBlock();
            ms.Position = 0;
            Byte[] encrypted = ms.ToArray();
            ms.Close();
            cryptoStream.Close();

            #endregion
            // Output layout is the 8-byte IV followed by the ciphertext; for example a 5-byte
            // input pads to 8 ciphertext bytes, so res is 16 bytes, 24 Base64 characters.
            Byte[] res = new Byte[tdes.IV.Length + encrypted.Length];

            tdes.IV.CopyTo(res, 0);

            encrypted.CopyTo(res, tdes.IV.Length);

            return Convert.ToBase64String(res);
        }

        public static string Decrypt(string value)
        {
            Byte[] arr = Convert.FromBase64String(value);

            MemoryStream ms = new MemoryStream(arr);

            Byte[] key = Convert.FromBase64String(Config.CryptorKey);
            // The IV length of 8 matches the Triple DES block size used by Encrypt; input under 8
            // bytes gives a negative array size and throws.
            Byte[] iv = new Byte[8];
            Byte[] encrypted = new Byte[arr.Length - iv.Length];

            ms.Position = 0;
            ms.Read(iv, 0, 8);
            ms.Read(encrypted, 0, arr.Length - iv.Length);

            MemoryStream cms = new MemoryStream();

            #region Create a new instance of the TripleDESCryptoServiceProvider class.
            // Create a new instance of the TripleDESCryptoServiceProvider class.

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            #endregion
            #region Create a CryptoStream object from the configured key and the IV

            // Create a CryptoStream object from the configured key and the IV.
            CryptoStream cryptoStream = new CryptoStream(cms, tdes.CreateDecryptor(key, iv), CryptoStreamMode.Write);

            #endregion

            #region Start decrypting

            //Writes the final state and clears the buffer.

            cryptoStream.Write(encrypted, 0, encrypted.Length);
            // Padding is checked and removed here, so a wrong key or altered data can throw at
            // this call.
            cryptoStream.FlushFinalBlock();
            cms.Position = 0;
            Byte[] decrypted = cms.ToArray();
            cms.Close();
            cryptoStream.Close();

            #endregion

            // Decoding as UTF-8 mirrors the encoding Encrypt used.
            return System.Text.Encoding.UTF8.GetString(decrypted);
        }
    }
}
