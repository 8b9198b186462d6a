// StreamingAssets.cs
//
// Load file sizes
//
// Unity doesn't provide a way to list files at runtime.  For
// asset bundles to download, we need file sizes.  This
// hardcodes the sizes.

using System;
using System.Collections.Generic;
using UnityEngine;

public class StreamingAssets
// StreamingAssets resource
//
// Load file sizes
//
// Unity doesn't provide a way to list files at runtime.  We
// need file sizes to download asset bundles.  This hardcodes
// file sizes.
{
    /// <summary>
    /// Loaded once, when the class is first used. If the JSON resource is missing or malformed, the
    /// table stays empty and every lookup misses.
    /// </summary>
    static Dictionary<string, long> entries = Load();

    /// <summary>
    /// These types mirror the JSON shape JsonUtility reads: {"entries":[{"name":...,"size":...}]}.
    /// Field names must match the JSON keys.
    /// </summary>
    [Serializable]
    public class Entry {
        public string name;
        public long size;
    }
    
    [Serializable]
    public class Entries {
        public List<StreamingAssets.Entry> entries;

        public Entries(List<StreamingAssets.Entry> entriesArg) {
            entries = entriesArg;
        }
    }

    static Dictionary<string, long> Load()
    {
        var ents = new Dictionary<string, long>();
        try {
            TextAsset asset = Resources.Load("StreamingAssets") as TextAsset;
            Entries list = JsonUtility.FromJson<Entries>(asset.text);
            foreach (var e in list.entries) {
                // A repeated name keeps the size from its last entry.
                ents[e.name] = e.size;
            }
        } catch (Exception e) {
            Debug.Log("Error loading StreamingAssets.json: " + e);
        }
        
        return ents;
    }
    
    public static bool Contains(string name) {
        return entries.ContainsKey(name);
    }

    /// <summary>
    /// Unknown names return -1, the same failure value SizeRequest reports.
    /// </summary>
    public static long Size(string name)
    {
        long ret;
        if (entries.TryGetValue(name, out ret)) {
            return ret;
        }
        return -1;
    }
}
