// playback position store, for resuming played videos
//
// This start time is read by VideoSeekManager when the video
// player is ready.
//
// While the video is playing, VideoSeekManager updates the
// position.
//
// This is a persistent store is durable over scene switches.
//
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Held in static memory only: it lasts across scene switches for the life of the process and is
/// never written to disk.
/// </summary>
public class VideoSeekStore : MonoBehaviour
{
    static Dictionary<string, float> positions = new Dictionary<string, float>();

    public static float Get(string scene)
    {
        // Unknown scenes read as 0, which means play from the beginning.
        try {
            return positions[scene];
        } catch (KeyNotFoundException){}
        return 0;
    }

    public static void Set(string scene, float position)
    {
        positions[scene] = position;
    }

    public static void Reset()
    {
        positions.Clear();
    }
}
