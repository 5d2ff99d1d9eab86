/*
 * Stores string and integer preferences through ES2, encrypting each value with a fixed password
 * and saving it under an MD5 hash of its key. Integers are stored as decimal text. Reads fall back
 * to a default when the key is missing, decryption fails or, for integers, the text does not
 * parse.
 */
using UnityEngine;
using System;

public static class SecurePlayerPrefs
{
    private static readonly string password = "<ENCRYPTION_PASSWORD>";

    public static void SetString(string key, string value)
    {
        // A null value removes the key instead of storing it, so GetString then returns the
        // default.
        if (value == null)
        {
            DeleteKey(key);
            return;
        }

        Encrypter encrypter = new Encrypter();
        string encrypted = encrypter.Encrypt(value, password);
        ES2.Save<string>(encrypted, HashedKey(key));
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (key == null)
        {
            return defaultValue;
        }

        // Hashes the key the same way SetString does; the plain key is never written.
        string hashedKey = HashedKey(key);
        if (!ES2.Exists(hashedKey))
        {
            return defaultValue;
        }

        Encrypter encrypter = new Encrypter();
        string encrypted = ES2.Load<string>(hashedKey);
        string raw = null;
        if(encrypter.TryDecrypt(encrypted, password, out raw)){
            return raw;
        }
        return defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        string stored = GetString(key, string.Empty);
        // An empty stored string counts as absent, the same rule HasKey uses.
        if (string.IsNullOrEmpty(stored))
        {
            return defaultValue;
        }

        try
        {
            return int.Parse(stored);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
            return defaultValue;
        }
    }

    public static bool HasKey(string key)
    {
        // A key holding an empty string, or one that fails to decrypt, reports as absent.
        return !string.IsNullOrEmpty(GetString(key, string.Empty));
    }

    public static void DeleteAllKeys()
    {
        // Removes ES2's whole default folder rather than deleting keys one by one.
        ES2.DeleteDefaultFolder();
    }

    public static void DeleteKey(string key)
    {
        string hashedKey = HashedKey(key);
        ES2.Delete(hashedKey);
    }

    private static string HashedKey(string key)
    {
        return StringUtility.Md5Sum(key);
    }
}
