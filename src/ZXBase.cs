/*
 * Static helpers for slicing a string array, hashing text to a hex MD5 digest and checking a
 * string's length and regex match.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Text;


/**
 * 基础工具类
 * 
 * */
public class ZXBase {

    public static string[] SplitArray(string[] Source, int StartIndex, int EndIndex)
    {
        // Both indexes are inclusive: StartIndex 2 and EndIndex 4 copy Source[2], Source[3] and
        // Source[4]; an EndIndex one below StartIndex gives an empty array.
        string[] Parts = new string[EndIndex - StartIndex + 1];
        for (int i = 0; i <= EndIndex - StartIndex; i++)
            Parts[i] = Source[i + StartIndex];

        return Parts;
    }

    public static string getMD5String(string inputString)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // UTF-8 gives every character its own bytes, so different texts do not hash alike.
        // The result is 32 lowercase hex characters.
        byte[] bytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(inputString));
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(60);

        for (int i = 0; i < bytes.Length; ++i)
        {
            buffer.AppendFormat("{0:x2}", bytes[i]);
        }

        return buffer.ToString();
    }


    public static bool CheckKey(string key, string input, int length_min, int length_max)
    {
        if (length_min < 0 || key == string.Empty) return false;
        // Length limits are inclusive and checked before the regex; the pattern may match anywhere
        // in input unless key anchors it.
        if (input.Length < length_min || input.Length > length_max) return false;

        Match match = Regex.Match(input, key);
        return match.Success;
    }


}
