/*
 * Encrypts and decrypts data with the platform Rijndael implementation, using a key and IV held by
 * each instance, and exposes a five-digit code derived from today's date. Strings become UTF-8
 * bytes and pass through an encrypting CryptoStream into memory, and Encrypt returns the result as
 * Base64. Decrypt reverses this by Base64-decoding the input and reading the text back through a
 * decrypting CryptoStream. The byte-array variants skip Base64, and EncryptTextToByteArray writes
 * into a fixed-size buffer instead of a growable stream.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Dalrozo.Utils
{
    /// <summary>
    /// Encrypter
    /// </summary>
    public class DalrozoEncrypter
    {
        /// <summary>
        /// Both arrays are created with the instance and never reassigned, so Decrypt only reads
        /// data encrypted with matching arrays. A 32-byte key gives 256 bits, and a 16-byte IV
        /// matches the 128-bit block size.
        /// </summary>
        private readonly byte[] Key = new byte[32];
        private readonly byte[] IV = new byte[16];

        /// <summary>
        /// DayCode
        /// </summary>
        public static string DayCode
        {
            get
            {
                DateTime dth = DateTime.Today;
                // The date is formatted as day, month and four-digit year and read as an integer.
                // It is divided by 1234 plus the day of the year minus the day-of-week number,
                // where Sunday is 0.
                int i = Convert.ToInt32(dth.ToString("ddMMyyyy"));
                int j = (1234 + dth.DayOfYear - (int)dth.DayOfWeek);
                int encoded = i / j;
                // Integer division drops the remainder. The d5 format pads the result with leading
                // zeros to at least five digits, and longer results are kept whole.
                return encoded.ToString("d5");
            }
        }
        /// <summary>
        /// Chiffre une valeur
        /// </summary>
        /// <param name="plainText"></param>
        /// <returns></returns>
        public string Encrypt(string plainText)
        {
            // Null or empty input comes back unchanged, and Decrypt does the same, so these values
            // survive a round trip.
            if (string.IsNullOrEmpty(plainText))
                return plainText;
            return Encrypt(Encoding.UTF8.GetBytes(plainText));
        }
        /// <summary>
        /// Chiffre les bytes
        /// </summary>
        /// <param name="plainTextBytes"></param>
        /// <returns></returns>
        public string Encrypt(byte[] plainTextBytes)
        {
            return Convert.ToBase64String(EncryptTextToBytes(plainTextBytes));
        }
        /// <summary>
        /// Chiffre une valeur
        /// </summary>
        /// <param name="plainText"></param>
        /// <returns></returns>
        public byte[] EncryptTextToBytes(string plainText)
        {
            return EncryptTextToBytes(Encoding.UTF8.GetBytes(plainText));
        }
        /// <summary>
        /// Chiffre des bytes
        /// </summary>
        /// <param name="plainTextBytes"></param>
        /// <returns></returns>
        public byte[] EncryptTextToBytes(byte[] plainTextBytes)
        {
            byte[] originalBytes = plainTextBytes;
            byte[] encryptedBytes = null;
            using (MemoryStream financial_ms = new MemoryStream())
            {
                // The lock makes encryptions on the same object run one at a time. Each call still
                // creates its own encryptor.
                lock (this)
                {
                    using (CryptoStream fins = new CryptoStream(financial_ms, Rijndael.Create().CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                    {
                        fins.Write(originalBytes, 0, originalBytes.Length);
                        // FlushFinalBlock writes the last padded block. Without it, ToArray would
                        // return a truncated ciphertext.
                        fins.FlushFinalBlock();
                        encryptedBytes = financial_ms.ToArray();
                        return encryptedBytes;
                    }
                }
            }
        }
        /// <summary>
        /// Chiffre une chaine de characteres
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public byte[] EncryptTextToByteArray(string data)
        {
            // A MemoryStream built over a fixed array cannot grow, so the output has room for at
            // most 1024 bytes.
            byte[] ret = new byte[1024];
            int ct;
            byte[] m_byte;


            using (MemoryStream ms = new MemoryStream(ret, true))
            {
                using (CryptoStream fins = new CryptoStream(ms, Rijndael.Create().CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                {
                    using (StreamWriter s = new StreamWriter(fins, Encoding.UTF8))
                    {
                        try
                        {
                            s.Write(data);
                        }
                        catch (Exception)
                        {
                            
                        }

                    }
                }
            }

            // The end of the written data is found by scanning back from the end of the buffer
            // past zero bytes. Bytes 0 to ct are then copied into the result.
            ct = ret.Length - 1;
            while (ret[ct] == 0)
                ct--;
            m_byte = new byte[ct + 1];
            for (int i = 0; i <= ct; i++)
                m_byte[i] = ret[i];

            return m_byte;
        }

        /// <summary>
        /// Dechiffre une valeur
        /// </summary>
        /// <param name="cipherText"></param>
        /// <returns></returns>
        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;
            // Input that is not valid Base64 throws FormatException before any decryption starts.
            return DecryptTextFromEncryptedByteArray(Convert.FromBase64String(cipherText));
        }
        /// <summary>
        /// Dechiffre une chaine de characteres
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public string DecryptTextFromEncryptedByteArray(Byte[] b)
        {

            string texte = null;

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(b))
            {
                using (CryptoStream fins = new CryptoStream(ms, Rijndael.Create().CreateDecryptor(Key, IV), CryptoStreamMode.Read))
                {
                    using (StreamReader s = new StreamReader(fins, Encoding.UTF8))
                    {
                        // ReadLine returns text only up to the first line break, so multi-line
                        // plaintext comes back as its first line. Empty decrypted output gives
                        // null.
                        texte = s.ReadLine();
                    }
                }
            }
            return texte;



        }

    }
}
