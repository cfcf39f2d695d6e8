/*
 * Encrypts and decrypts UTF-8 strings with Triple DES in ECB mode, PKCS7 padding and one fixed
 * key, carrying the ciphertext as Base64. Decrypt reverses Encrypt, and ArgumentSecureKeys uses
 * the pair to make and check its keys.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class CryptoEngineForLicense
{
    /// <summary>
    /// The UTF-8 bytes of this string become the Triple DES key, so they must come to 16 or 24
    /// bytes or assigning Key throws.
    /// </summary>
    private const string key = "REPLACE-WITH-KEY";

    public static string Encrypt(string input)
    {
        byte[] clearBytes = Encoding.UTF8.GetBytes(input);

        // Create a new instance of the TripleDESCryptoServiceProvider class.

        TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
        // Set the secret key for the TripleDESCryptoServiceProvider algorithm.
        des.Key = Encoding.UTF8.GetBytes(key);
        // Mode of operation. there are other 4 modes. 
        //    We choose ECB(Electronic code Book)

        des.Mode = CipherMode.ECB;

        /* Padding mode(if any extra byte added)
           System.Security.Cryptography.PaddingMode.PKCS7 is the default */
        des.Padding = PaddingMode.PKCS7;
        // ECB takes no IV, so the same input always yields the same Base64 output.
        ICryptoTransform cryptoTransform = des.CreateEncryptor();
        // PKCS7 pads to whole 8-byte blocks. A 36-character GUID string gives 36 bytes, padded to
        // 40, which Base64 writes as 56 characters.
        byte[] cipherBytes = cryptoTransform.TransformFinalBlock(
            clearBytes, 0, clearBytes.Length);
        // Clear the TripleDESCryptoServiceProvider object.
        des.Clear();
        // Returns the encrypted string.
        return (Convert.ToBase64String(cipherBytes, 0, cipherBytes.Length));
    }


    public static string Decrypt(string input)
    {
        // Base64 decoding.
        byte[] cipherBytes = Convert.FromBase64String(input);

        // Create a new instance of the TripleDESCryptoServiceProvider class.

        TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
        // Set the secret key for the TripleDESCryptoServiceProvider algorithm.
        des.Key = Encoding.UTF8.GetBytes(key);
        // Mode of operation. there are other 4 modes. 
        // We choose ECB(Electronic code Book)

        des.Mode = CipherMode.ECB;

        /* Padding mode(if any extra byte added)*/

        des.Padding = PaddingMode.PKCS7;
        // Input that is not Base64 fails earlier with FormatException. Ciphertext made with
        // another key usually fails here with a CryptographicException on bad padding.
        ICryptoTransform cryptoTransform = des.CreateDecryptor();
        byte[] clearBytes = cryptoTransform.TransformFinalBlock(
            cipherBytes, 0, cipherBytes.Length);
        // Clear the TripleDESCryptoServiceProvider object.
        des.Clear();
        // Returns the decrypted string.
        return (Encoding.UTF8.GetString(clearBytes));
    }

    
}
