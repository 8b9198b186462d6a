/*
 * Stores per-video sizes and per-area download flags in PlayerPrefs so they survive restarts.
 */
using UnityEngine;

public class Persistence
{
    private static void SetLong(string k, long v)
    {
        // Longs are saved as strings with a v1: prefix, which GetLong strips by dropping the first
        // three characters before parsing.
        string s = "v1:" + v.ToString();
        PlayerPrefs.SetString(k, s);
    }

    private static long GetLong(string k, long d)
    {
        string s = PlayerPrefs.GetString(k);
        // A missing key reads back as an empty string and yields the default.
        if (s == null || s.Length == 0)
        {
            return d;
        }
        s = s.Substring(3);
        return long.Parse(s);
    }

    private static string FileSizeKey(string video)
    {
        return "FileSize:" + video;
    }

    public static long GetFileSize(string video)
    {
        return GetLong(FileSizeKey(video), -1);
    }

    public static void SetFileSize(string video, long size)
    {
        SetLong(FileSizeKey(video), size);
    }

    private static string AreaKey(string area)
    {
        return "AreaDownloading:" + area;
    }

    public static bool GetAreaDownloading(string area)
    {
        return PlayerPrefs.GetInt(AreaKey(area), 0) != 0;
    }
    
    /// <summary>
    /// Clearing deletes the key rather than storing 0; both read back as false.
    /// </summary>
    public static void SetAreaDownloading(string area, bool downloading)
    {
        if (downloading)
        {
            PlayerPrefs.SetInt(AreaKey(area), 1);
        }
        else
        {
            PlayerPrefs.DeleteKey(AreaKey(area));
        }
    }
}
