/*
 * Loads the "DBINFO" connection entry from configuration and provides static helpers that encrypt
 * text to a hex string with TripleDES and decrypt it back. The parameterless constructor reads the
 * application's own config and runs both values through DecryptionCode. The file-name constructor
 * reads a named config file and keeps the values as stored. Both helpers use one fixed key in ECB
 * mode with no IV, so equal input always yields equal hex, and RegistryIO relies on this to find
 * values by their encrypted name.
 */
using System;
using System.Text;
using System.Configuration;

namespace Utility
{
    public class BaseInfo
    {
        private string pstrDbConn;
        private string pstrProvNm;


        #region "  定義プロパティ"

        public string DbConnectionSting
        {
            get
            {
                return pstrDbConn;
            }
            private set
            {
                pstrDbConn = value;
            }
        }

        public string DbProviderName
        {
            get
            {
                return pstrProvNm;
            }
            private set
            {
                pstrProvNm = value;
            }
        }


        #endregion

        public BaseInfo()
        {
            try
            {
                ConnectionStringSettings cs;
                // A missing "DBINFO" entry leaves cs null, and the next line then throws.
                cs= ConfigurationManager.ConnectionStrings["DBINFO"];
                // Text that fails decryption becomes "", but text that is not hex throws from
                // FromHexString.
                pstrDbConn = DecryptionCode(cs.ConnectionString);
                pstrProvNm = DecryptionCode(cs.ProviderName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public BaseInfo(string strFileName)
        {
            try
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = AppDomain.CurrentDomain.BaseDirectory + strFileName;
                System.Configuration.Configuration config;
                config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(fileMap, System.Configuration.ConfigurationUserLevel.None);

                ConnectionStringSettings cs;
                cs = config.ConnectionStrings.ConnectionStrings["DBINFO"];
                // These values are not decrypted, so the file must hold them as plain text.
                pstrDbConn = cs.ConnectionString;
                pstrProvNm = cs.ProviderName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string EncryptionCode(string setKey)
        {
            byte[] ks = Encoding.UTF8.GetBytes("REPLACE_WITH_24BYTE_KEY!");
            byte[] ptb = Encoding.UTF8.GetBytes(setKey);
            System.Security.Cryptography.TripleDESCryptoServiceProvider tdsp =
                new System.Security.Cryptography.TripleDESCryptoServiceProvider();

            tdsp.Key = ks;
            tdsp.Mode = System.Security.Cryptography.CipherMode.ECB;
            tdsp.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform ct = tdsp.CreateEncryptor();


            // PKCS7 pads to whole 8-byte blocks: 5 input bytes give 8 output bytes (16 hex
            // characters), and exactly 8 input bytes give 16.
            byte[] ctb = ct.TransformFinalBlock(ptb, 0, ptb.Length);
            tdsp.Clear();

            return ToHexString(ctb);

        }

        /// <summary>
        /// Writes two lowercase hex digits per byte; Convert.ToString turns 0x0A into "a", which is
        /// then padded to "0a".
        /// </summary>
        private static string ToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                if (b < 0x10)
                {
                    sb.Append('0');
                }
                sb.Append(Convert.ToString(b, 16));
            }
            return sb.ToString();
        }

        public static string DecryptionCode(string setKey)
        {
            // Null and empty pass through unchanged, so a missing registry value read by
            // RegistryIO comes back null.
            if (string.IsNullOrEmpty(setKey))
            {
                return setKey;
            }

            byte[] ks = Encoding.UTF8.GetBytes("REPLACE_WITH_24BYTE_KEY!");

            System.Security.Cryptography.TripleDESCryptoServiceProvider tdsp =
                new System.Security.Cryptography.TripleDESCryptoServiceProvider();

            tdsp.Key = ks;
            tdsp.Mode = System.Security.Cryptography.CipherMode.ECB;
            tdsp.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform dt = tdsp.CreateDecryptor();
            try
            {
                byte[] ctb = FromHexString(setKey);
                byte[] ptb = dt.TransformFinalBlock(ctb, 0, ctb.Length);
                return Encoding.UTF8.GetString(ptb);
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                // A wrong key or bad padding returns "", which looks the same as a decrypted empty
                // string.
                return String.Empty;
            }
            finally
            {
                tdsp.Clear();
            }
        }

        private static byte[] FromHexString(string setKey)
        {
            // Reads two characters per byte and drops a trailing odd character, so "0a1" gives the
            // single byte 0x0A; a non-hex pair makes Convert.ToByte throw, and DecryptionCode does
            // not catch that.
            int numberChars = setKey.Length / 2;
            byte[] bytes = new byte[numberChars];
            int point = 0;

            for (int cn = 0; cn < numberChars; cn++)
            {
                bytes[cn] = Convert.ToByte(setKey.Substring(point, 2), 16);
                point += 2;
            }

            return bytes;
        }



    }
}
