/*
 * Makes this object follow the headset camera's rotation with a lag, turning at most 30 degrees
 * per second.
 */
using UnityEngine;

public class HeadTracker : MonoBehaviour
{
    private Transform cameraTransform;

    void Start()
    {
        // The leading slash limits the search to a root object of that name.
        string path = "/OVRCameraRig/TrackingSpace/CenterEyeAnchor";
        GameObject cam = GameObject.Find(path);
        if (cam == null)
        {
            Debug.Log("Error: couldn't find camera for head tracking at: " + path);
            Debug.Log("Are you using VRMouseLook? Disabling it is not enough!");
            return;
        }
        this.cameraTransform = cam.transform;
    }

    void Update()
    {
        if (this.cameraTransform == null)
        {
            return;
        }
        // At 60 frames per second this allows half a degree per frame.
        float maxChange = 30 * Time.deltaTime;
        this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, this.cameraTransform.rotation, maxChange);
    }
}
