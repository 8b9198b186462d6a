/*
 * Fades a canvas group and the sprites tagged "hideSprites" (found once, in Start) between hidden
 * and visible from keyboard input. Start hides them all. Pressing O fades from 0 to 1 and U fades
 * from 1 to 0; Update then advances BaseFade each frame until its progress t reaches 1. A key
 * pressed mid-fade restarts from that key's start value instead of the current alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.VR;
using UnityEngine.SceneManagement;

public class fadeOnControl : MonoBehaviour
{

    private CanvasGroup canG;
    private float colorAlpha;
    public float duration = 1f;
    /// <summary>
    /// Fade progress from 0 to 1, reset to 0 by each key press and advanced in BaseFade.
    /// </summary>
    private float t;
    private float start;
    private float stop = 1f;

	IEnumerator cacheCoroutineIn;
	IEnumerator cacheCoroutineOut;
	IEnumerable runningCorutine;

    private bool fading;

    public GameObject IslandTriggersCircles;
    public GameObject IntroCanvas;

    private string fadedState;


    private List<GameObject> hideSpritesList;
    private List<GameObject> extraSpritesList;
    private Color tempColor;
    private SpriteRenderer tempSprite;


    // Start
    void Start()
    {
        canG = IslandTriggersCircles.GetComponent<CanvasGroup>();
        // Hidden at start; the tagged sprites are given alpha 0 below to match.
        canG.alpha = 0;

        fadedState = "out";

        hideSpritesList = new List<GameObject>();

        foreach (GameObject spriteObject in GameObject.FindGameObjectsWithTag("hideSprites"))
        {
            hideSpritesList.Add(spriteObject);
        }
        foreach (GameObject hideControl in hideSpritesList)
        {
            Debug.Log(hideControl);
            // Color is a struct, so it is copied, changed and assigned back for the new alpha to
            // take effect.
            Color tmpColor = hideControl.GetComponent<SpriteRenderer>().color;
            tmpColor.a = 0.0f;
            hideControl.GetComponent<SpriteRenderer>().color = tmpColor;

        }
    }

    void Update()
    {
        //fade circles + sprites FROM 
        if (Input.GetKeyDown(KeyCode.O))
        {
            fading = true;
            t = 0;
            start = 0f;
            stop = 1f;
            Debug.Log(fading);
        }

        //fade TO
        else if (Input.GetKeyDown(KeyCode.U))
        {
            fading = true;
            t = 0;
            start = 1f;
            stop = 0f;
            Debug.Log(fading);
        }

        if (fading == true)
        {
            // Passes the fields start and stop, which BaseFade's same-named parameters shadow.
            BaseFade(start, stop, duration);
        }
    }

    void BaseFade(float start, float stop, float duration)
    {
        if (t < 1)
        {
            // With duration 1 at 60 fps, t gains about 0.0167 per frame, so a fade lasts about 60
            // frames; a duration of 0 makes t infinite and the fade ends on the next frame.
            t += Time.deltaTime / duration;
            // Lerp clamps t to 0..1, so the step that overshoots 1 still yields exactly the end
            // value.
            colorAlpha = Mathf.Lerp(start, stop, t);
            canG.alpha = colorAlpha;
            foreach (GameObject hideControl in hideSpritesList)
            {
                Debug.Log(hideControl);
                Color tmpColor = hideControl.GetComponent<SpriteRenderer>().color;
                tmpColor.a = colorAlpha;
                hideControl.GetComponent<SpriteRenderer>().color = tmpColor;
            }

            Debug.Log(t + " " + colorAlpha);
        }
        else
        {
            fading = false;
            // Sprites are not touched here; the step that pushed t past 1 already gave them the
            // end value through Lerp's clamp.
            canG.alpha = stop;
        }
    }


    IEnumerator Fade(float start, float end, float duration)
    {
        Debug.Log("???");
        float t = 0;
        while (t < 1)
        {
            colorAlpha = Mathf.Lerp(start, end, t);
            canG.alpha = colorAlpha;
            Debug.Log(t + " " + colorAlpha);
            yield return null;
            t += Time.deltaTime / duration;
        }

        fading = false;
        if(fadedState == "out")
        {
            fadedState = "in";
        }
        else
        {
            fadedState = "out";
        }
        canG.alpha = end;
    }
}
