using UnityEngine;
using UnityEngine.VR;

namespace VRStandardAssets.Utils
{
    public class VRTrackingReset : MonoBehaviour
    {
        // We recenter the tracking on application pause.
        private void OnApplicationPause(bool pauseStatus)
        {
            // Runs on both pause and resume, because pauseStatus is ignored.
            InputTracking.Recenter ();
        }
    }
}
