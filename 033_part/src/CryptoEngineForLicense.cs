/*
 * Turns strings into Base64 Triple DES ciphertext and back with one fixed key. Decrypt only
 * reverses text that Encrypt produced, because both must share the same key, ECB mode and PKCS7
 * padding.
 */
using System;
using System.Security.Cryptography;
using System.Text;


/// <summary>
/// Summary description for CryptoEngine
/// </summary>
public static class CryptoEngineForLicense
{
    private const string key = "LICENSE-KEY-0016";

    public static string Encrypt(string input)
    {
        byte[] inputArray = UTF8Encoding.UTF8.GetBytes(input);
        TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
        // The key is the raw UTF-8 bytes of the constant, so its byte length must be one that
        // Triple DES accepts (16 or 24), or this setter throws.
        tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
        tripleDES.Mode = CipherMode.ECB;
        tripleDES.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = tripleDES.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
        tripleDES.Clear();
        return Convert.ToBase64String(resultArray, 0, resultArray.Length); 
    } 

    public static string Decrypt(string input)
    {
        byte[] inputArray = Convert.FromBase64String(input);
        TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
        tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
        tripleDES.Mode = CipherMode.ECB;
        tripleDES.Padding = PaddingMode.PKCS7; 
        ICryptoTransform cTransform = tripleDES.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
        tripleDES.Clear();
        return UTF8Encoding.UTF8.GetString(resultArray);
    }
}
