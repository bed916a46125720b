/*
 * Wraps Unity's PlayerPrefs so that ints, floats and strings are stored as strings, with both the
 * key and the value XORed against a per-type constant. Readers use the XORed entry when a stored
 * marker says prefs are encrypted or the XORed key already exists. Otherwise they fall back to the
 * plain typed entry. SetPrefsEncrypted writes that marker and flushes it to disk, and
 * HavePrefsEncrypted caches the marker after its first read.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs - But With Encryption, currently it doesn't have HasKey, DeleteAll
/// </summary>
public static class EncPlayerPrefs
{
    /// <summary>
    /// Each type has its own XOR key, so one name saved as an int, a float and a string maps to
    /// three different stored keys.
    /// </summary>
    public const int kIntKey = 102319876;
    public const int kStringKey = 910867680;
    public const int kFloatKey = 976438078;
    const string STRING_NOT_SAVED = "STRING_NOT_SAVED";
    const string kPrefsEncrypted = "kPrefsEncrypted";
    /// <summary>
    /// Holds the cached marker value; the sentinel means it has not yet been read from PlayerPrefs.
    /// </summary>
    static string _havePrefsEncrypted = "STRING_NOT_INITIALIZED";
    static bool saveEnrypted = true;

    public static bool HavePrefsEncrypted
    {
        get
        {
            if(_havePrefsEncrypted == "STRING_NOT_INITIALIZED")
            {
                _havePrefsEncrypted =  PlayerPrefs.GetString(kPrefsEncrypted, STRING_NOT_SAVED);
            }

            // True only when the stored marker equals its own key name, as SetPrefsEncrypted
            // writes it; a missing marker reads as STRING_NOT_SAVED and gives false.
            return _havePrefsEncrypted == kPrefsEncrypted;
        }
    }
    /// <summary>
    /// Call this method only after device is ready (ie after clicking "Accept" button in EULA Page)
    /// </summary>
    public static void SetPrefsEncrypted()
    {
        PlayerPrefs.SetString(kPrefsEncrypted, kPrefsEncrypted);
        _havePrefsEncrypted = kPrefsEncrypted;
        WriteToDisk();
    }

    public static void WriteToDisk()
    {
        PlayerPrefs.Save();
    }

    // ########################### INTEGER

    public static void SetInt(string key, int value)
    {
        if(saveEnrypted)
        {
            PlayerPrefs.SetString(Encrypt(key, kIntKey), Encrypt(value.ToString(), kIntKey));
        }
        else
        {
            PlayerPrefs.SetInt(key, value);
        }
    }

    public static int GetInt(string key, int defaultValue)
    {
        if (HavePrefsEncrypted || PlayerPrefs.HasKey(Encrypt(key, kIntKey)))
        {
            // The fallback is passed in XORed form so that the second XOR below turns it back into
            // the plain default. For a missing key with default 5, "5" is XORed, returned, XORed
            // back to "5" and parsed.
            string value = PlayerPrefs.GetString(Encrypt(key, kIntKey), Encrypt(defaultValue.ToString(), kIntKey));
            value = Encrypt(value, kIntKey);
            int intValue = defaultValue;
            try
            {
                intValue = int.Parse(value);
            }
            catch (Exception)
            {
                Debug.LogError("Not able to parse :: " + value);
                // If the stored text can't be parsed, the decoded text is logged and the caller's
                // default is returned.
                return defaultValue;
            }
            return intValue;
        }

        return PlayerPrefs.GetInt(key, defaultValue);
    }

    // ########################### FLOAT

    public static void SetFloat(string key, float value)
    {
        if(saveEnrypted)
        {
            PlayerPrefs.SetString(Encrypt(key, kFloatKey), Encrypt(value.ToString(), kFloatKey));
        }
        else
        {
            PlayerPrefs.SetFloat(key, value);
        }
    }

    public static float GetFloat(string key, float defaultValue)
    {
        if (HavePrefsEncrypted || PlayerPrefs.HasKey(Encrypt(key, kFloatKey)))
        {
            string value = PlayerPrefs.GetString(Encrypt(key, kFloatKey), Encrypt(defaultValue.ToString(), kFloatKey));
            value = Encrypt(value, kFloatKey);
            float floatValue = defaultValue;
            try
            {
                floatValue = float.Parse(value);
            }
            catch (Exception)
            {
                Debug.LogError("Not able to parse :: " + value);
                return defaultValue;
            }
            return floatValue;
        }
        return PlayerPrefs.GetFloat(key, defaultValue);
    }
    
    // ########################### STRING
    public static void SetString(string key, string value)
    {
        if (saveEnrypted) 
        {
            PlayerPrefs.SetString(Encrypt(key, kStringKey), Encrypt(value, kStringKey));
        }
        else
        {
            PlayerPrefs.SetString(key, value);
        }
    }
    public static void DeleteKey(string key)
    {
        // The plain key is always removed. The XORed variants for all three types are removed only
        // when the marker is set, since the name alone doesn't tell which type was saved.
        PlayerPrefs.DeleteKey(key);
        if (HavePrefsEncrypted)
        {
            PlayerPrefs.DeleteKey(Encrypt(key, kIntKey));
            PlayerPrefs.DeleteKey(Encrypt(key, kFloatKey));
            PlayerPrefs.DeleteKey(Encrypt(key, kStringKey));
        }
    }
    public static string GetString(string key, string defaultValue = "")
    {
        if (HavePrefsEncrypted || PlayerPrefs.HasKey(Encrypt(key, kStringKey)))
        {
            string value = PlayerPrefs.GetString(Encrypt(key, kStringKey), Encrypt(defaultValue, kStringKey));
            value = Encrypt(value, kStringKey);
            return value;
        }
        return PlayerPrefs.GetString(key, defaultValue);
    }

    // ########################### ENCRYPT/DECRYPT

    static string Encrypt(string text, int key)
    {
        // XOR is its own inverse, so this routine both encodes and decodes. Each char is XORed
        // with the int key and cast back to char, which keeps the low 16 bits. A null text throws
        // at text.Length.
        StringBuilder inSb = new StringBuilder(text);
        StringBuilder outSb = new StringBuilder(text.Length);
        char c;
        for (int i = 0; i < text.Length; i++)
        {
            c = inSb[i];
            c = (char)(c ^ key);
            outSb.Append(c);
        }
        return outSb.ToString();
    }
}
