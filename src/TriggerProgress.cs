using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a gaze-selection progress ring and fades a detail text in and out while this trigger has
/// focus.
/// </summary>
public class TriggerProgress : MonoBehaviour
{
    public GameObject gazePointer;

    Text textComponent;
    OVRGazePointer ovrGazePointer;
    GameObject detail;
    CanvasRenderer detailCanvas;

    GameObject parentObject;
    Text detailText;
    bool hasFocus;

    // to animate shrink
    MeshRenderer progressImage;
    GameObject progressRing;

    /// <summary>
    /// Expects siblings named "ProgressRing" and "detail" under the parent, and an object named
    /// "GazePointerRing" in the scene. If any is missing this throws. The Find result replaces
    /// whatever gazePointer was set to in the inspector.
    /// </summary>
    void Start()
    {
        // get a reference to the GazePointer object in Unity scene
        gazePointer = GameObject.Find("GazePointerRing");

        // get a reference to the OVR GazePointer instance in the GazePointer object in Unity scene.
        ovrGazePointer = gazePointer.GetComponent<OVRGazePointer>();

        // get reference to text for this trigger
        textComponent = gameObject.GetComponent<Text>();
        textComponent.text = string.Empty;

        progressRing = gameObject.transform.parent.Find("ProgressRing").gameObject;
        progressImage = progressRing.GetComponent<MeshRenderer>();
        progressRing.SetActive(false);

        // find islands detail
        detail = gameObject.transform.parent.Find("detail").gameObject;
        detailText = detail.GetComponent<Text>();
        detailCanvas = detail.GetComponent<CanvasRenderer>();
        // Starts the detail invisible, so the first ShowDetail fades it in from zero over 0.3 s.
        detailCanvas.SetAlpha(0);
    }

    public void ShowDetail()
    {
        // Raises the ring's sorting order so it draws above other renderers once focused.
        progressImage.sortingOrder = 150;
        detailText.CrossFadeAlpha(1, 0.3f, false);
        hasFocus = true;
    }

    public void HideDetail()
    {
        detailText.CrossFadeAlpha(0, 0.3f, false);
        hasFocus = false;
    }

    void Update()
    {

        if (hasFocus)
        {
            progressRing.SetActive(true);
            // The cutoff falls as selection progresses. For example, progress 0.25 gives a cutoff
            // of 0.75, and full progress gives 0.
            progressImage.material.SetFloat("_AlphaCutoff", 1f - ovrGazePointer.SelectionProgress);
        }
        else
        {
            progressRing.SetActive(false);
            progressImage.material.SetFloat("_AlphaCutoff", 1f - ovrGazePointer.SelectionProgress);
        }
    }
}
