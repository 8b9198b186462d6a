// The engine's part that Unity's scene files play (they are not written here): on each scene load,
// builds the objects that the scene holds and hands them their settings.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public static class Scenes
{
    /// <summary>
    /// ExperienceLoader.serverURL; null keeps the field's own.
    /// </summary>
    public static string server = null;
    /// <summary>
    /// Paths given with --external, added to the ExperienceLoader.externalPaths of every experience
    /// scene that is built; the list is kept between loads, so each scene gets all of them.
    /// </summary>
    public static List<string> externals = new List<string>();
    /// <summary>
    /// Sets History.demo and IdleReset.enableReset.
    /// </summary>
    public static bool demo = false;

    public static void Register()
    {
        // Removing before adding keeps Build subscribed once even if Register runs twice, so a
        // scene's objects are not built twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    /// <summary>
    /// Runs on each applied load; DRM is built by hand, any other scene is looked up by name in the
    /// experience resource, and a name with no entry there gets no objects.
    /// </summary>
    private static void Build(Scene scene)
    {
        Debug.Log("scene: " + scene.name);
        if (scene.name == "DRM")
        {
            BuildDRM();
            return;
        }
        // The experience resource must exist under dataPath/Resources, since a missing file gives
        // null here and reading text then throws.
        TextAsset text = Resources.Load("experience") as TextAsset;
        // Find takes the first scene entry with a matching name, or null when there is none.
        SceneJson description = JsonUtility.FromJson<ExperienceJson>(text.text).scenes.Find(s => s.name == scene.name);
        if (description != null)
        {
            BuildExperience(description);
        }
    }

    /// <summary>
    /// The new object is nested under the parent, which gives paths such as
    /// OVRCameraRig/TrackingSpace/CenterEyeAnchor.
    /// </summary>
    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static void BuildDRM()
    {
        // Loading and Frustrated start inactive, so of the three children only Checking is active
        // at first.
        GameObject space = Child("TrackingSpace", new GameObject("Canvas"));
        Child("Checking", space);
        Child("Loading", space).SetActive(false);
        Child("Frustrated", space).SetActive(false);
        new GameObject("DRM").AddComponent<DRM>();
    }

    private static void BuildExperience(SceneJson description)
    {
        GameObject rig = new GameObject("OVRCameraRig");
        rig.AddComponent<OVRManager>();
        rig.AddComponent<VRTrackingReset>();
        GameObject eye = Child("CenterEyeAnchor", Child("TrackingSpace", rig));
        eye.AddComponent<Camera>();
        // In Unity this tag makes the camera the one Camera.main returns.
        eye.tag = "MainCamera";

        ExperienceLoader loader = new GameObject("ExperienceLoader").AddComponent<ExperienceLoader>();
        if (server != null)
        {
            loader.serverURL = server;
        }
        loader.externalPaths.AddRange(externals);

        GameObject sphere = new GameObject("VideoSphere");
        sphere.AddComponent<Yarn.Player>();
        sphere.AddComponent<VideoSeekManager>();
        sphere.AddComponent<ChangeScene>();
        sphere.AddComponent<Yarn.IdleReset>().enableReset = demo;

        new GameObject("Quality").AddComponent<PerformanceLevel>();
        new GameObject("Menu").AddComponent<History>().demo = demo;
        GameObject back = new GameObject("Back");
        back.AddComponent<BackProgress>();
        Child("ProgressRing", back).AddComponent<MeshRenderer>();

        GameObject pointer = new GameObject("GazePointerRing");
        pointer.AddComponent<OVRGazePointer>().rayTransform = eye.transform;
        pointer.AddComponent<FastGazeCursor>();

        GameObject links = new GameObject("Links");
        links.AddComponent<HeadTracker>();
        // Each link gets its own objects; for a destination named Beach that is
        // Links/Beach_Replace, with a Distance/Detail label whose text reads Beach and a child
        // BeachRotation holding a ChangeScene. Two links with the same destination give two
        // objects of the same name.
        foreach (LinkJson link in description.links)
        {
            GameObject replace = Child(link.destination + "_Replace", links);
            replace.AddComponent<DownloaderConnector>();
            Child("Detail", Child("Distance", replace)).AddComponent<DetailText>().GetComponent<Text>().text = link.destination;
            Child(link.destination + "Rotation", replace).AddComponent<ChangeScene>();
        }

        GameObject fps = new GameObject("FPS");
        fps.AddComponent<Text>();
        fps.AddComponent<VRFPSCounter>();
        // Only a home scene gets the intro, whose fade is handed the circles' CanvasGroup object.
        if (description.home)
        {
            GameObject circles = new GameObject("IslandTriggersCircles");
            circles.AddComponent<CanvasGroup>();
            new GameObject("Intro").AddComponent<fadeOnControl>().IslandTriggersCircles = circles;
        }
    }
}
