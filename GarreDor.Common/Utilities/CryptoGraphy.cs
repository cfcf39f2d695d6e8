using System;
using System.Security.Cryptography;
using System.Text;

namespace GarreDor.Utilities
{
    /// <summary>
    /// Summary description for CryptoGraphy
    /// (the copy the suite's folders hold in the global namespace, 033 CryptoGraphy.cs and 012
    /// QueryExecuteObject.cs; this is the one that is built)
    /// </summary>
    public static partial class CryptoGraphy
    {
        private const string _securityKey = "SECURITY_KEY_PLACEHOLDER";

        public static string EncryptText(string PlainText)
        {
            return EncryptText(PlainText, _securityKey);
        }

        public static string EncryptText(string PlainText, string key)
        {

            byte[] inputArray = UTF8Encoding.UTF8.GetBytes(PlainText);

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            byte[] keyArray = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));

            md5.Clear();

            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = keyArray;
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tripleDES.CreateEncryptor();

            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);

            tripleDES.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string DecryptText(string CipherText)
        {
            return DecryptText(CipherText, _securityKey);
        }

        public static string DecryptText(string CipherText, string key)
        {
            byte[] inputArray = Convert.FromBase64String(CipherText);

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            byte[] keyArray = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));

            md5.Clear();

            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = keyArray;
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tripleDES.CreateDecryptor();

            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);

            tripleDES.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }
}
