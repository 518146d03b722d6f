/*
 * Stores and reads named values (ints, strings, floats, bools, dates and int, string and float
 * arrays) either in Unity's PlayerPrefs or as fields on a ParseUser, with the backend chosen once
 * by the constructor. Each Set method switches on mode and writes under the given key. Each Get
 * method reports whether the key was found and hands back the value through an out parameter,
 * using a fallback when it is missing. DateTime values are built on the string methods as a tick
 * count, so they go through whichever backend the string methods use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using System;

public class Serialiser
{
    /// <summary>
    /// A null user leaves mode at its LocalPlayerPrefs initial value, so passing null selects local
    /// storage. A non-null user switches every later call to the Parse branches, and nothing in the
    /// class changes mode afterwards.
    /// </summary>
    public Serialiser(ParseUser user)
    {
        if (user != null)
        {
            parseUser = user;
            mode = Mode.Parse;
        }
    }
    public Mode Mode { get { return mode; } }
    public void SetInt(string variableName, int value)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                PlayerPrefs.SetInt(variableName, value);
                break;
            case Mode.Parse:
                parseUser[variableName] = value;
                break;
            // Reached only for a Mode value other than the two handled ones; the write is dropped
            // after the warning.
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
    }
    /// <summary>
    /// This is the only getter with a caller-chosen fallback. In PlayerPrefs mode it checks HasKey
    /// before reading. Any miss, including a failed Parse TryGetValue, falls through to the end and
    /// overwrites val with defaultVal. For example, GetInt("x", out v, 7) on a missing key gives v
    /// = 7 and returns false.
    /// </summary>
    public bool GetInt(string variableName, out int val, int defaultVal = 0)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                if (PlayerPrefs.HasKey(variableName))
                {
                    val = PlayerPrefs.GetInt(variableName);
                    return true;
                }
                break;
            case Mode.Parse:
                if (parseUser.TryGetValue<int>(variableName, out val))
                {
                    return true;
                }
                break;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
        val = defaultVal;
        return false;
    }
    public void SetString(string variableName, string value)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                PlayerPrefs.SetString(variableName, value);
                break;
            case Mode.Parse:
                parseUser[variableName] = value;
                break;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
    }
    public bool GetString(string variableName, out string val)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                // The value is read before the key is checked. A missing key therefore yields
                // PlayerPrefs' empty-string default together with a false result.
                val = PlayerPrefs.GetString(variableName);
                return PlayerPrefs.HasKey(variableName);
            case Mode.Parse:
                // Here val is whatever TryGetValue outputs, and the string.Empty fallback below is
                // not applied.
                return parseUser.TryGetValue<string>(variableName, out val);
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
        val = string.Empty;
        return false;
    }
    public void SetDateTime(string varName, DateTime dateTime)
    {
        // Storing the Ticks count as decimal text lets both backends hold the date as a plain
        // string; a DateTime of 5 ticks is written as "5".
        SetString(varName, dateTime.Ticks.ToString());
    }
    public bool GetDateTime(string varName, out DateTime dateTime)
    {
        string ticks;
        long value;
        // Short-circuiting means TryParse only runs on a successful read. A missing key or
        // non-numeric text both give DateTime.MinValue and false.
        if (GetString(varName, out ticks) && long.TryParse(ticks, out value))
        {
            dateTime = new DateTime(value);
            return true;
        }
        dateTime = DateTime.MinValue;
        return false;
    }
    public void SetFloat(string variableName, float value)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                PlayerPrefs.SetFloat(variableName, value);
                break;
            case Mode.Parse:
                parseUser[variableName] = value;
                break;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
    }
    public bool GetFloat(string variableName, out float val)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                // Like GetString, it reads first; a missing key yields PlayerPrefs' default of 0
                // alongside false.
                val = PlayerPrefs.GetFloat(variableName);
                return PlayerPrefs.HasKey(variableName);
            case Mode.Parse:
                return parseUser.TryGetValue<float>(variableName, out val);
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
        val = 0;
        return false;
    }
    public void SetBool(string variableName, bool value)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                // PlayerPrefs has no bool type, so true is stored as 1 and false as 0 under an int
                // key.
                PlayerPrefs.SetInt(variableName, value ? 1 : 0);
                break;
            case Mode.Parse:
                parseUser[variableName] = value;
                break;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
    }
    public bool GetBool(string variableName, out bool val)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                // Any nonzero int reads as true, so a key written by SetInt(name, 5) comes back as
                // true.
                val = PlayerPrefs.GetInt(variableName) == 0 ? false : true;
                return PlayerPrefs.HasKey(variableName);
            case Mode.Parse:
                return parseUser.TryGetValue<bool>(variableName, out val);
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
        val = false;
        return false;
    }
    public void SetIntArray(string variableName, int[] value)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                PlayerPrefsX.SetIntArray(variableName, value);
                break;
            case Mode.Parse:
                parseUser[variableName] = value;
                break;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
    }
    public bool GetIntArray(string variableName, out int[] val)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                val = PlayerPrefsX.GetIntArray(variableName);
                // Success is judged by PlayerPrefs.HasKey on the same name, independent of what
                // PlayerPrefsX returned into val.
                return PlayerPrefs.HasKey(variableName);
            case Mode.Parse:
                IList<int> temp;
                // Parse hands back list fields, so the value is requested as IList<int> and then
                // copied into a fresh array for the caller. On failure val is null, not an empty
                // array.
                bool result = parseUser.TryGetValue<IList<int>>(variableName, out temp);
                if (result)
                {
                    // For example, a stored list [3, 1, 4] becomes new int[3] filled with 3, 1, 4
                    // in order.
                    val = new int[temp.Count];
                    for (int i = 0; i < temp.Count; ++i)
                    {
                        val[i] = temp[i];
                    }
                }
                else
                {
                    val = null;
                }
                return result;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
        val = null;
        return false;
    }
    public void SetStringArray(string variableName, string[] value)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                PlayerPrefsX.SetStringArray(variableName, value);
                break;
            case Mode.Parse:
                parseUser[variableName] = value;
                break;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
    }
    public bool GetStringArray(string variableName, out string[] val)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                val = PlayerPrefsX.GetStringArray(variableName);
                // As with the int array, the return value comes from HasKey on the same key rather
                // than from the array that was read.
                return PlayerPrefs.HasKey(variableName);
            case Mode.Parse:
                IList<string> temp;
                // This follows the same list-to-array copy as GetIntArray, and a missing or
                // mistyped field gives null with false.
                bool result = parseUser.TryGetValue<IList<string>>(variableName, out temp);
                if (result)
                {
                    val = new string[temp.Count];
                    for (int i = 0; i < temp.Count; ++i)
                    {
                        val[i] = temp[i];
                    }
                }
                else
                {
                    val = null;
                }
                return result;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
        val = null;
        return false;
    }
    public void SetFloatArray(string variableName, float[] value)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                PlayerPrefsX.SetFloatArray(variableName, value);
                break;
            case Mode.Parse:
                parseUser[variableName] = value;
                break;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
    }
    public bool GetFloatArray(string variableName, out float[] val)
    {
        switch (mode)
        {
            case Mode.LocalPlayerPrefs:
                val = PlayerPrefsX.GetFloatArray(variableName);
                return PlayerPrefs.HasKey(variableName);
            case Mode.Parse:
                IList<float> temp;
                // Floats are requested as IList<float> and copied element by element. A field that
                // cannot be read as a float list yields null and false.
                bool result = parseUser.TryGetValue<IList<float>>(variableName, out temp);
                if (result)
                {
                    val = new float[temp.Count];
                    for (int i = 0; i < temp.Count; ++i)
                    {
                        val[i] = temp[i];
                    }
                }
                else
                {
                    val = null;
                }
                return result;
            default:
                Debug.LogWarning("Unhandled serialiser mode");
                break;
        }
        val = null;
        return false;
    }

    /// <summary>
    /// This starts as local storage, and only the constructor switches it to Parse.
    /// </summary>
    private Mode mode = Mode.LocalPlayerPrefs;
    /// <summary>
    /// In local mode this stays null. The Parse branches dereference it without a check, which
    /// relies on mode becoming Parse only when a non-null user was supplied.
    /// </summary>
    private ParseUser parseUser;
}
