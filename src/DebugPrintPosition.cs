/*
 * Logs this object's local position each time unscaled time enters a new interval-sized bucket, so
 * with interval 5 it logs at about 5, 10 and 15 seconds.
 */
using UnityEngine;

public class DebugPrintPosition : MonoBehaviour
{
    [Tooltip("Seconds")]
    public float interval = 5;

    private float lastReport = 0;

    float GranularTime() {
        return Mathf.Floor(Time.unscaledTime / interval);
    }

    void Reset() {
        lastReport = GranularTime();
    }

    void Start()
    {
        Reset();
    }

    void Update()
    {
        if (GranularTime() == lastReport) return;
        Debug.Log("Camera position: " + gameObject.transform.localPosition.ToString());
        Reset();
    }
}
