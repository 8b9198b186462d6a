using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Keeps one remembered message per tag for the whole process, so the memo outlives scene loads
/// until Reset.
/// </summary>
public class Quiet
// Suppress identical log messages from a game loop.
{
    // Log message keyed by tag
    private static Dictionary<string, string> memos = new Dictionary<string, string>();

    // A suppressing debug.Log
    public static bool Log(string tag, string message) {
        string memo;
        // A message is dropped only when it equals the last one under this tag. So A, B, A logs
        // all three.
        if (memos.TryGetValue(tag, out memo) && message == memo) {
            return false;
        }
        memos[tag] = message;
        Debug.Log(Time.frameCount + ": " + tag + ": " + message);
        return true;
    }

    // prevent future messages from being suppressed
    public static void Reset(){
        Debug.Log("quiet reset");
        memos.Clear();
    }
}
