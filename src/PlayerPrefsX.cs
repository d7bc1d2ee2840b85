/*
 * Saves bool arrays in PlayerPrefs as one string of "True"/"False" values joined by "|". It reads
 * them back with Convert.ToBoolean, and one overload falls back to a filled default array when the
 * key is absent.
 */
using System;
using UnityEngine;

public class PlayerPrefsX
{
    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array writes nothing and reports failure.
        if (boolArray.Length == 0)
        {
            return false;
        }
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        // Appends every item except the last followed by a separator, so {true, false} becomes
        // "True|False".
        for (int i = 0; i < boolArray.Length - 1; i++)
        {
            stringBuilder.Append(boolArray[i]).Append("|");
        }
        stringBuilder.Append(boolArray[boolArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }


    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {

            String[] substringStrings = PlayerPrefs.GetString(key).Split('|');
            bool[] results = new bool[substringStrings.Length];
            for (int i = 0; i < substringStrings.Length; i++)
            {
                results[i] = Convert.ToBoolean(substringStrings[i]);
            }

            return results;
        }

        // A missing key yields an empty array, not null.
        return new bool[0];
    }


    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }
        else
        {
            // Fills defaultSize copies of defaultValue. A negative size throws.
            bool[] boolArray = new bool[defaultSize];
            for (int i = 0; i < defaultSize; i++)
            {
                boolArray[i] = defaultValue;
            }

            return boolArray;
        }

    }
}
