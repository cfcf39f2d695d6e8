/*
 * Hashes a string to an uppercase hex MD5 digest. hashValue encodes the text as ASCII and hashes
 * it, then ByteArrayToString turns the 16 digest bytes into 32 hex characters.
 */
using System.Text;
using System.Security.Cryptography;

namespace Calleria.Activation
{
    public static class CRMHash
    {
        public static string hashValue(string sSourceData)
        {
            // ASCII encoding turns each non-ASCII character into '?', so inputs that differ only
            // in such characters hash the same.
            byte[] tmpData = Encoding.ASCII.GetBytes(sSourceData);

            byte[] tmpHash = new MD5CryptoServiceProvider().ComputeHash(tmpData);

            return ByteArrayToString(tmpHash);
        }

        static string ByteArrayToString(byte[] arrInput)
        {
            int i;
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length; i++)
            {
                // "X2" gives two uppercase hex digits per byte; for example, 10 becomes "0A".
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
    }
}
