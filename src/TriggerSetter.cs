/*
 * Passes hover, download and gaze state from callers to the Animator on the same object as named
 * bool and float parameters. Each setter writes one parameter and nothing more.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TriggerSetter : MonoBehaviour
{
    Animator animator;
    
    // Use this for initialization
    void Start()
    {
        // Cached in Start, so none of the setters may be called before Start has run.
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void SetHovered(bool v)
    {
        animator.SetBool("Hovered", v);
    }

    public void SetDownloaded(bool v)
    {
        animator.SetBool("Downloaded", v);
    }

    public void SetDownloadError(bool v)
    {
        animator.SetBool("DownloadError", v);
    }

    public void SetOverTrigger(bool v)
    {
        animator.SetBool("OverTrigger", v);
    }

    public void SetOverDetail(bool v)
    {
        animator.SetBool("OverDetail", v);
    }

    public void SetGazeOrHold(float v)
    {
        animator.SetFloat("GazeOrHold", v);
    }
}
