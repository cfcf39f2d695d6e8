/*
 * Pairs a GUID created once, when the class is first used, with its CryptoEngineForLicense
 * ciphertext. Validate decrypts a pass key and throws unless the result equals the entry key
 * exactly.
 */
using System;

public static class ArgumentSecureKeys
{
    private static Guid entryGId = Guid.NewGuid();
    public static Tuple<string, string> Keys = Tuple.Create<string, string>(entryGId.ToString(), CryptoEngineForLicense.Encrypt(entryGId.ToString()));

    public static void Validate(string EntryKey, string PassKey)
    {
        string passKeyPlainText = CryptoEngineForLicense.Decrypt(PassKey);
        if (passKeyPlainText.Equals(EntryKey) == false)
        {
            throw new Exception("Argument Secure Key Validation Failed");
        }

    }
}
