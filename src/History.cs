/*
 * Wires the platform menu's short press to either back navigation through a static scene stack or
 * a demo reset, pushing each scene it starts in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(OVRPlatformMenu))]
public class History : MonoBehaviour {
	[Tooltip("Demo mode")]
	public bool demo;
	// Use this for initialization
	void Start() {
		if (demo) {
			GetComponent<OVRPlatformMenu>().OnShortPress = Reset;
		} else {
			GetComponent<OVRPlatformMenu>().OnShortPress = Back;
		}
		history.Push(SceneManager.GetActiveScene().name);
	}
	static Stack<string> history = new Stack<string>();
	static bool Back() {
		if (history.Count <= 1)
			return true;
		// Drops the current scene and takes the previous one, e.g. [A,B] loads A; a History in A's
		// scene then pushes A again.
		history.Pop();
		string scene = history.Pop();
		SceneManager.LoadSceneAsync(scene);
		return false;
	}
	static bool Reset() {
		// Seek state is cleared only in the home scene.
		if (ExperienceLoader.Home() != SceneManager.GetActiveScene().name)
			return false;
		VideoSeekStore.Reset();
		return false;
	}
}
