using UnityEngine;

public class screenShotBox : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
         // Captures Screenshot.png every frame, each capture replacing the previous file.
         Application.CaptureScreenshot("Screenshot.png");
    }
}
