using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES for SecurePlayerPrefs. The key and IV are the two halves of the password's MD5 hash, and the
/// encrypted value is kept as Base64 text.
/// </summary>
public class DESEncryption {

    public string Encrypt(string plainText, string password)
    {
        using (DES des = create(password))
        using (ICryptoTransform encryptor = des.CreateEncryptor())
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    /// <summary>
    /// False, with an empty plainText, when the text is not Base64 or the password does not fit it.
    /// </summary>
    public bool TryDecrypt(string encryptedText, string password, out string plainText)
    {
        plainText = string.Empty;
        try
        {
            using (DES des = create(password))
            using (ICryptoTransform decryptor = des.CreateDecryptor())
            {
                byte[] encrypted = Convert.FromBase64String(encryptedText);
                plainText = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));
                return true;
            }
        }
        catch (FormatException) { }
        catch (CryptographicException) { }
        return false;
    }

    DES create(string password)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(password));
        DES des = DES.Create();
        des.Key = hash[0..8];
        des.IV = hash[8..16];
        return des;
    }
}
