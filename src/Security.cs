using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Coding of the saved data: AES with a key and IV fixed in code, written as Base64. Only text
/// made by Encrypt decrypts; anything else (e.g. plain XML) makes TryDecrypt answer false.
/// </summary>
public static class Security
{
    // Put in front of the plain text before coding, so a lucky decrypt of foreign text is refused.
    private const string Mark = "BBS1:";
    private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("BubbleShooter.SaveData.Key"));
    private static readonly byte[] IV = MD5.HashData(Encoding.UTF8.GetBytes("BubbleShooter.SaveData.IV"));

    public static string Encrypt(string plain)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            byte[] data = Encoding.UTF8.GetBytes(Mark + plain);
            return Convert.ToBase64String(aes.EncryptCbc(data, IV));
        }
    }

    public static bool TryDecrypt(string cipher, out string plain)
    {
        plain = null;
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                string text = Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), IV));
                if (!text.StartsWith(Mark, StringComparison.Ordinal))
                    return false;
                plain = text.Substring(Mark.Length);
                return true;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }
}
