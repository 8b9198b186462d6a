/*
 * Checks the user's Oculus platform entitlement at startup, then either loads the Home scene or
 * shows the frustrated panel. Start looks up the three panels and skips the check when it is
 * disabled or the app is not on Android. Otherwise it initializes the platform and requests the
 * check, and Update pumps platform callbacks so HandleEntitlementCheck can run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DRM : MonoBehaviour
{
	private GameObject checking;
	private GameObject loading;
	private GameObject frustrated;
	public bool checkDRM = true; // overwritten by Control; used for debugging

	private GameObject findOrFuss(string path) {
		GameObject obj = GameObject.Find(path);
		if (obj == null) Debug.Log("Error: things you aren't testing are broken: couldn't find: " + path);
		return obj;
	}

	void Start ()
	{
		checking   = findOrFuss("/Canvas/TrackingSpace/Checking");
		loading    = findOrFuss("/Canvas/TrackingSpace/Loading");
		frustrated = findOrFuss("/Canvas/TrackingSpace/Frustrated");

		if (!checkDRM) {
			Debug.Log("DRM checks disabled in settings");
			BeEntitled();
			return;
		}

		if (RuntimePlatform.Android != Application.platform) {
			Debug.Log("Skipping DRM check on non-Android");
			BeEntitled();
			return;
		}

		try {
			Oculus.Platform.Core.Initialize(null);
		} catch (UnityException e) {
			Debug.Log(e.ToString());
			Debug.Log("Error: check non-Unity logs for details");
			// A failed initialization is handled the same way as a failed entitlement.
			BeFrustrated();
			return;
		}

		Oculus.Platform.Entitlements.IsUserEntitledToApplication().OnComplete(HandleEntitlementCheck);
	}

	void Update()
	{
		// Without this per-frame pump, the OnComplete handler is never called.
		Oculus.Platform.Request.RunCallbacks();
	}

	void HandleEntitlementCheck(Oculus.Platform.Message message)
	{
		if(message.IsError)
		{
			BeFrustrated();
			return;
		}

		BeEntitled();
	}

	void BeEntitled() {
		checking.SetActive(false);
		loading.SetActive(true);

		SceneManager.LoadSceneAsync("Home");
	}

	void BeFrustrated() {
		checking.SetActive(false);
		frustrated.SetActive(true);
	}
}
