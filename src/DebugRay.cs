/*
 * Each frame, draws a red line from the mouse ray's origin to camera-forward times 50000000.
 */
using UnityEngine;

public class DebugRay : MonoBehaviour
{
	void Start()
    {

    }
	
	void Update()
    {
        Debug.DrawLine(Camera.main.ScreenPointToRay(Input.mousePosition).origin, Camera.main.transform.forward * 50000000, Color.red);
    }
}
