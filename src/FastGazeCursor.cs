/*
 * Places the OVR gaze pointer at a fixed distance along its ray when the object starts, then each
 * frame sets the cursor material's alpha to the pointer's visibility strength.
 */
using UnityEngine;

[RequireComponent(typeof(OVRGazePointer))]
[RequireComponent(typeof(MeshRenderer))]
public class FastGazeCursor : MonoBehaviour
{
    private OVRGazePointer gazePointer;
    private Material material;

    void Start()
    {
        this.gazePointer = GetComponent<OVRGazePointer>();
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

        if (meshRenderer.materials.Length < 1)
        {
            Debug.Log("Gaze pointer MeshRenderer has no materials!");
        }
        else
        {
            this.material = meshRenderer.materials[0];
        }

        // The ray direction is scaled per axis by the Links object's local scale, then by 800, so
        // a Links scale of 2 on every axis puts the cursor 1600 units out.
        Vector3 scale = gazePointer.rayTransform.forward;
        GameObject gazeParent = GameObject.Find("Links");
        if (gazeParent != null)
        {
            scale.Scale(gazeParent.transform.localScale);
        }
        else
        {
            scale.Scale(Vector3.one);
        }
        gazePointer.SetPosition(scale * 800, gazePointer.rayTransform.forward); 
    }
    void Update()
    {
        material.SetColor("_Color", new Color(1, 1, 1, gazePointer.visibilityStrength));
    }
}
