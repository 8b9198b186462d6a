using System;
using System.Collections.Generic;
using UnityEngine;

// A link is an object that a user can click on to move them to a new scene.
[Serializable]
public class LinkJson {
    public string destination;  // can be another URL for something else to get... for a video.
}

[Serializable]
public class SceneJson {
    public string name;
    public string video;  // Point to our website's CDN.
    public List<string> oldVideos;
    public string chosenVideo;  // Video to play.
	public bool home;

	public List<LinkJson> links;
}

[Serializable]
public class ExperienceJson {
	public List<SceneJson> scenes;

    // Easier to grab.
    public SceneJson home;

	// Easier to lookup.  Same objects as pointed to by scenes.
    public Dictionary<string, SceneJson> index;

	/// <summary>
	/// Returns null for an absent name. The index must be filled before this is called, and a null
	/// name throws.
	/// </summary>
	public SceneJson GetScene(string name) {
        SceneJson result = null;
        index.TryGetValue(name, out result);
        return result;
    }
}
