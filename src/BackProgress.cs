/*
 * Fills a ring while this object has focus and, once the ring is full, loads the home scene.
 * Outside callers toggle focus with StartProgress and StopProgress, and Update moves the shared
 * progress value each frame and shows or hides the ring.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackProgress : MonoBehaviour
{
	[Tooltip("Select Duration (seconds) is same as used in the link Animator at time of writing.")]
	public float selectDuration = 1.25f;

	[Tooltip("Home scene name. Leave blank to use the scene with home: true in JSON.")]
	public string home;

	// - - - - - - - - - - - - - - - - - - - - - -

	private MeshRenderer progressImage;
	private GameObject progressRing;

	private bool hasFocus = false;
	private float selectionProgress = 0;

	private bool activated = false;

	// - - - - - - - - - - - - - - - - - - - - - -

	void Start()
	{
		progressRing = gameObject.transform.Find("ProgressRing").gameObject;
        progressImage = progressRing.GetComponent<MeshRenderer>();
		progressRing.SetActive(false); // hide it
	}

	// - - - - - - - - - - - - - - - - - - - - - -

	public void StartProgress()
	{
		progressImage.sortingOrder = 150; // make it visible
		hasFocus = true;
	}

	public void StopProgress()
	{
		hasFocus = false;
	}

	void Update()
	{
		if (activated) return;

		if(hasFocus)
		{
			// Gains 1/selectDuration per second, so the default ring fills after 1.25 s of
			// unbroken focus.
			selectionProgress = Mathf.Clamp(selectionProgress + Time.deltaTime / selectDuration, 0.0f, 1.0f);
		}
		else
		{
			// Drains twice as fast, so a full ring empties in 0.625 s by default.
			selectionProgress = Mathf.Clamp(selectionProgress - Time.deltaTime / selectDuration * 2.0f, 0.0f, 1.0f);
		}

		progressRing.SetActive(selectionProgress > 0);

		// Cutoff falls as progress rises, so more of the ring shows; progress 0.4 gives cutoff
		// 0.6.
		progressImage.material.SetFloat("_AlphaCutoff", 1.0f - selectionProgress);

		if(selectionProgress >= 1.0f)
		{
			// Set first so every later frame returns early, even when no home scene is found.
			activated = true;
			if (home == null || home==string.Empty) {
				home = ExperienceLoader.Home();
			}
			if (home == null) {
				Debug.Log("Error: gotta set home somewhere");
				return;
			}
			SceneManager.LoadSceneAsync(home);
		}

	}
}
