/*
 * Logs the frame rate: each frame adds the unscaled rate to a min, max and running sum, and when
 * unscaled time enters a new interval-long bucket it logs floored min, ceiled max and ceiled
 * average, then resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    float min;
    float max;
    float count;
    float acc;
    float lastReport;
    
    [Tooltip("Seconds")]
    public float interval = 5f;

    // Start is called before the first frame update
    void Start()
    {
       Reset();
    }

    // Update is called once per frame
    void Update()
    {
        float t = 1f / Time.unscaledDeltaTime;
        if (t < min) min = t;
        if (t > max) max = t;
        count++;
        acc += t;

        // Reports only when the bucket changes; with interval 5, time 12.3 gives bucket 2, so the
        // next log comes at 15 seconds.
        if (GranularTime() == lastReport)
            return;

        Debug.Log("FPSLogger Min:" + Mathf.Floor(min) + ", Max:" + Mathf.Ceil(max) + ", Avg:" + Mathf.Ceil(acc / count));
        Reset();
    }

    float GranularTime()
    {
        return Mathf.Floor(Time.unscaledTime / interval);
    }

    void Reset()
    {
        max = 0f;
        // Starting at MaxValue lets the first sample always become the minimum.
        min = float.MaxValue;
        count = 0f;
        acc = 0f;
        lastReport = GranularTime();
    }
}
