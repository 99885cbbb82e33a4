// Stand-in for the ZPlayerPrefs plug-in: encrypted PlayerPrefs for the values the game wants
// kept from casual editing (gold and point, see DataManager.Save / Load).
//
// Initialize(password, salt) derives the keys with PBKDF2 (SHA-256). Each value is stored in
// UnityEngine.PlayerPrefs as a string:
//   key name  -> "zpp_" + hex of HMAC-SHA256(name) with a key derived from password and salt,
//   value     -> Base64 of IV + AES-256-CBC(value as text) + HMAC-SHA256(IV + cipher text).
// Reading with another password or salt looks under another key name and, if something is there,
// fails the HMAC check, so nothing is read back and GetInt gives 0, as for a missing key.
// Save() flushes PlayerPrefs to disk.

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    const int Iterations = 1000;

    static byte[] aesKey;
    static byte[] macKey;
    static byte[] nameKey;

    // Key sets already derived, by password and salt, so the Initialize that DataManager calls on
    // every Save and Load does not run PBKDF2 again each time.
    static Dictionary<string, byte[][]> derivedKeys = new Dictionary<string, byte[][]>();

    public static void Initialize(string password, string salt)
    {
        if (password == null)
        {
            password = "";
        }
        if (salt == null)
        {
            salt = "";
        }

        string cacheKey = password + "\n" + salt;
        byte[][] keys;
        if (!derivedKeys.TryGetValue(cacheKey, out keys))
        {
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
            // PBKDF2 wants a salt of some length; the salt text is hashed to 32 bytes first.
            byte[] saltBytes = SHA256.HashData(Encoding.UTF8.GetBytes(salt));
            byte[] material = Rfc2898DeriveBytes.Pbkdf2(passwordBytes, saltBytes, Iterations, HashAlgorithmName.SHA256, 96);

            keys = new byte[3][];
            for (int i = 0; i < 3; i++)
            {
                keys[i] = new byte[32];
                Buffer.BlockCopy(material, i * 32, keys[i], 0, 32);
            }
            derivedKeys[cacheKey] = keys;
        }

        aesKey = keys[0];
        macKey = keys[1];
        nameKey = keys[2];
    }

    public static void SetInt(string key, int value)
    {
        if (!CheckInitialized())
        {
            return;
        }
        PlayerPrefs.SetString(HashedKey(key), Encrypt(value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
    }

    public static int GetInt(string key)
    {
        if (!CheckInitialized())
        {
            return 0;
        }

        string stored = PlayerPrefs.GetString(HashedKey(key));
        if (string.IsNullOrEmpty(stored))
        {
            return 0;
        }

        string text = Decrypt(stored);
        if (text == null)
        {
            return 0;
        }

        int value;
        if (int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return 0;
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    static bool CheckInitialized()
    {
        if (aesKey == null)
        {
            Debug.LogError("ZPlayerPrefs: Initialize(password, salt) must be called first.");
            return false;
        }
        return true;
    }

    static string HashedKey(string key)
    {
        using (HMACSHA256 hmac = new HMACSHA256(nameKey))
        {
            byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(key == null ? "" : key));
            return "zpp_" + Convert.ToHexString(hash).ToLowerInvariant();
        }
    }

    static string Encrypt(string plainText)
    {
        byte[] plain = Encoding.UTF8.GetBytes(plainText);
        byte[] iv;
        byte[] cipher;
        using (Aes aes = Aes.Create())
        {
            aes.Key = aesKey;
            aes.GenerateIV();
            iv = aes.IV;
            cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
        }

        byte[] body = new byte[iv.Length + cipher.Length];
        Buffer.BlockCopy(iv, 0, body, 0, iv.Length);
        Buffer.BlockCopy(cipher, 0, body, iv.Length, cipher.Length);

        byte[] mac = HMACSHA256.HashData(macKey, body);

        byte[] all = new byte[body.Length + mac.Length];
        Buffer.BlockCopy(body, 0, all, 0, body.Length);
        Buffer.BlockCopy(mac, 0, all, body.Length, mac.Length);
        return Convert.ToBase64String(all);
    }

    // Gives null when the text was not written with the current password and salt.
    static string Decrypt(string stored)
    {
        byte[] all;
        try
        {
            all = Convert.FromBase64String(stored);
        }
        catch (FormatException)
        {
            return null;
        }

        const int ivLength = 16;
        const int macLength = 32;
        if (all.Length < ivLength + 16 + macLength)
        {
            return null;
        }

        int bodyLength = all.Length - macLength;
        byte[] body = new byte[bodyLength];
        Buffer.BlockCopy(all, 0, body, 0, bodyLength);
        byte[] mac = new byte[macLength];
        Buffer.BlockCopy(all, bodyLength, mac, 0, macLength);

        byte[] expected = HMACSHA256.HashData(macKey, body);
        if (!CryptographicOperations.FixedTimeEquals(mac, expected))
        {
            return null;
        }

        byte[] iv = new byte[ivLength];
        Buffer.BlockCopy(body, 0, iv, 0, ivLength);
        byte[] cipher = new byte[bodyLength - ivLength];
        Buffer.BlockCopy(body, ivLength, cipher, 0, cipher.Length);

        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = aesKey;
                byte[] plain = aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (CryptographicException)
        {
            return null;
        }
    }
}
