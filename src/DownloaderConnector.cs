/*
 * Each frame this reads one area's status from ExperienceLoader, passes it to the child DetailText
 * when one was found, and mirrors it into Animator parameters. Start builds the area key from the
 * active scene's name and this object's name with its suffix trimmed, so it must run before
 * Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Animator))]
public class DownloaderConnector : MonoBehaviour {
    Animator animator;
    DetailText detailText;
    string key;

    void Start() {
        animator = GetComponent<Animator>();

        string detailTextPath = "Distance/Detail";
        Transform detailTextTransform = gameObject.transform.Find(detailTextPath);
        if (detailTextTransform == null) {
            Debug.Log("Can't find GameObject at: " + detailTextPath);
        } else {
            detailText = detailTextTransform.GetComponent<DetailText>();
        }

        string suffix = "Replace";
        string name = gameObject.name;
        // Drops the suffix plus one separator character, e.g. "Lake_Replace" (12 chars) minus 8
        // leaves "Lake".
        name = name.Substring(0,name.Length - suffix.Length - 1);

        key = ExperienceLoader.AreaKey(SceneManager.GetActiveScene().name, name);
        Debug.Log("Initialized link for area: " + key);
    }

    public void HideError() {
        if (detailText == null) {
            return;
        }
        detailText.hideError = true;
    }

    public void StartDownload() {
        ExperienceLoader.StartDownload(key);
        // A new download attempt lets errors show again after HideError suppressed them.
        if (detailText != null) {
            detailText.hideError = false;
        }
    }

	void Update () {
        AreaStatus areaStatus = ExperienceLoader.Status(key);
        if (detailText != null) {
            detailText.status = areaStatus;
        }

		animator.SetBool("CanPlay", areaStatus.state == AreaStatus.State.Playable);
		animator.SetBool("CanDownload", areaStatus.state == AreaStatus.State.Startable);
		// Waiting counts as downloading, so the animator shows no gap while a download waits to
		// resume.
		animator.SetBool("IsDownloading", (areaStatus.state == AreaStatus.State.Progressing)
            || (areaStatus.state == AreaStatus.State.Waiting));
		animator.SetFloat("DownloadProgress", areaStatus.progress);
        animator.SetBool("Error", areaStatus.state == AreaStatus.State.Error);
	}
}
