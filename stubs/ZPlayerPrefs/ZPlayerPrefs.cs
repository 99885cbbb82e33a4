// Stand-in for the ZPlayerPrefs plug-in: PlayerPrefs whose int values are kept encrypted with a password
// and salt (DataManager keeps gold and point in it). The key name is hashed with the derived key and the
// value is AES-encrypted, so with another password or salt nothing is read back: GetInt gives 0, as for a
// missing key. Save() flushes PlayerPrefs to disk.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    static byte[] _key;

    public static void Initialize(string password, string salt)
    {
        byte[] saltBytes = SHA256.HashData(Encoding.UTF8.GetBytes(salt));
        _key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), saltBytes, 1000, HashAlgorithmName.SHA256, 32);
    }

    static string KeyName(string key)
    {
        return "zpp_" + Convert.ToHexString(HMACSHA256.HashData(_key, Encoding.UTF8.GetBytes(key)));
    }

    public static void SetInt(string key, int value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = _key;
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value.ToString()), aes.IV, PaddingMode.PKCS7);
            byte[] all = new byte[aes.IV.Length + cipher.Length];
            Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
            Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
            PlayerPrefs.SetString(KeyName(key), Convert.ToBase64String(all));
        }
    }

    public static int GetInt(string key)
    {
        string stored = PlayerPrefs.GetString(KeyName(key));
        if (stored == string.Empty)
        {
            return 0;
        }
        byte[] all = Convert.FromBase64String(stored);
        byte[] iv = new byte[16];
        byte[] cipher = new byte[all.Length - 16];
        Buffer.BlockCopy(all, 0, iv, 0, 16);
        Buffer.BlockCopy(all, 16, cipher, 0, cipher.Length);
        int value;
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                return int.TryParse(Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7)), out value) ? value : 0;
            }
        }
        catch (CryptographicException)
        {
            return 0;
        }
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
