/*
 * Loads the scene graph from the experience JSON resource once per process, picks a video for each
 * scene, and groups the videos reachable through each scene link into an area keyed by source and
 * destination scene. The static tables files, fileList and areas are shared by every instance, so
 * only the first Start builds them and later scenes reuse them. Each frame Update polls every
 * tracked FileStatus, then starts at most one pending download for each area whose downloading
 * flag is saved. Status reports an area's readiness, StartDownload sets that flag, and
 * StartVideoSphere points the scene's player at the local file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

using Yarn;

public class ExperienceLoader : MonoBehaviour
{
    /// <summary>
    /// Parsed experience kept across scene loads; Home reads it and returns null until the first
    /// Start has run.
    /// </summary>
    private static ExperienceJson experience;

    [Tooltip("Base URL for downloaded videos")]
    public string serverURL = "https://cdn.example/IslandLand/Video/";

    [Tooltip("External Paths are URL paths so use / instead of \\")]
    public List<String> externalPaths;

    /// <summary>
    /// Stays null when no listed directory exists, and FileStatus then skips its external lookup.
    /// </summary>
    private string externalPath = null;

    [Header("Debug")]
    [Tooltip("Allow entering scenes without video")]
    public bool fakeCanPlay = false;
    /// <summary>
    /// Static copy of fakeCanPlay so the static Status can read it; each instance's Start refreshes
    /// it.
    /// </summary>
    private static bool staticFakeCanPlay = false;

    private void initServerURL()
    {
        // Ensures the trailing slash so FileStatus can append the escaped video name directly to
        // this base.
        if (!this.serverURL.EndsWith("/"))
        {
            this.serverURL += "/";
        }
    }

    private void initExternalPath()
    {
        // The first directory that exists wins, and the rest of the list is ignored.
        foreach (String path in this.externalPaths)
        {
            if (!Directory.Exists(path))
            {
                Debug.Log("Not using video source " + path + " because it doesn't exist");
                continue;
            }
            string suffix = "/";
            if (path.EndsWith(suffix))
            {
                suffix = string.Empty;
            }
            this.externalPath = path + suffix;
            Debug.Log("Using video source: " + this.externalPath);
            break;
        }
    }

    /// <summary>
    /// Keyed by video name; fileList holds the entries that Update polls, one per scene's chosen
    /// video.
    /// </summary>
    private static Dictionary<string, FileStatus> files = null;
    private static List<FileStatus> fileList = null;

    /// <summary>
    /// Returns the one shared FileStatus for a video name, creating it on first request, so scenes
    /// and areas that name the same video see the same state. It captures externalPath and
    /// serverURL, so initServerURL and initExternalPath must run before the first call.
    /// </summary>
    private FileStatus GetFile(string video)
    {
        FileStatus f;
        if (files.TryGetValue(video, out f))
        {
            return f;
        }
        f = new FileStatus(video, this.externalPath, this.serverURL);
        files[video] = f;
        return f;
    }


    /// <summary>
    /// Maps an AreaKey to the files for every video reachable through that link.
    /// </summary>
    private static Dictionary<string, List<FileStatus>> areas = null;

    public static string AreaKey(string src, string dst)
    {
        // Doubling commas keeps keys distinct: source a,b with destination c gives a,,b,c, while
        // source a with destination b,c gives a,b,,c.
        string src2 = src.Replace(",", ",,");
        string dst2 = dst.Replace(",", ",,");
        return src2 + "," + dst2;
    }

    /// <summary>
    /// Returns null for an unknown key, which Status reports as NO_DATA.
    /// </summary>
    private static List<FileStatus> GetArea(string key)
    {
        List<FileStatus> a;
        if (!areas.TryGetValue(key, out a))
        {
            return null;
        }
        return a;
    }

    /// <summary>
    /// Derives one state for an area, checked in priority order: debug override, missing or empty
    /// area, all files playable, any waiting message, any error, a saved downloading flag, no file
    /// downloadable (Initializing), otherwise Startable. Progress is filled in for every case after
    /// the empty check.
    /// </summary>
    public static AreaStatus Status(string key)
    {
        AreaStatus ret = new AreaStatus();

        if (staticFakeCanPlay)
        {
            ret.state = AreaStatus.State.Playable;
            ret.explanation = null;
            ret.progress = 1;
            ret.size = 1;
            return ret;
        }

        List<FileStatus> l = GetArea(key);
        if (l == null || l.Count == 0)
        {
            ret.state = AreaStatus.State.Error;
            ret.explanation = "NO_DATA";
            ret.progress = 0;
            ret.size = 1;
            return ret;
        }
        
        bool canPlay = true;
        long size = 0;
        long downloaded = 0;
        for (int i = 0; i < l.Count; i++)
        {
            FileStatus f = l[i];
            canPlay = f.canPlay && canPlay;
            // Files still holding the placeholder size 1 are left out of the total, though their
            // downloaded bytes still count.
            if (f.size > 1)
            {
                size += f.size;
            }
            downloaded += f.downloaded;
        }
        // Clamping avoids dividing by zero while no size is known yet.
        if (size < 1) {
            size = 1;
        }

        ret.size = size;
        // Example: sizes 100 and 300 with 50 and 0 bytes downloaded give size 400 and progress
        // 0.125.
        float progress = (float)((double)downloaded / size);
        ret.progress = progress;
        if (canPlay)
        {
            ret.state = AreaStatus.State.Playable;
            ret.explanation = null;
            return ret;
        }

        // search for any error or waiting and remember it for reporting purposes
        string waiting = null;
        string error = null;
        bool canDownload = false;
        for (int i = 0; i < l.Count; i++)
        {
            FileStatus f = l[i];
            // Only the first non-null message in list order is kept.
            if (waiting == null)
            {
                waiting = f.waiting;
            }
            if (error == null)
            {
                error = f.error;
            }
            canDownload = canDownload || f.canDownload;
        }

        if (waiting != null)
        {
            ret.state = AreaStatus.State.Waiting;
            ret.explanation = waiting;
            return ret;
        }

        if (error != null)
        {
            ret.state = AreaStatus.State.Error;
            ret.explanation = error;
            return ret;
        }

        if (Persistence.GetAreaDownloading(key))
        {
            ret.state = AreaStatus.State.Progressing;
            ret.explanation = null;
            return ret;
        }
        if (!canDownload)
        {
            ret.state = AreaStatus.State.Initializing;
            ret.explanation = null;
            return ret;
        }
        ret.state = AreaStatus.State.Startable;
        ret.explanation = null;
        return ret;
    }

    /// <summary>
    /// Clears only downloads that have failed, so Update can retry them, then saves the area's
    /// flag; the downloads themselves are started one at a time by Update. An unknown key does
    /// nothing.
    /// </summary>
    public static void StartDownload(string key)
    {
        List<FileStatus> l;
        if (!ExperienceLoader.areas.TryGetValue(key, out l))
        {
            return;
        }

        foreach (FileStatus f in l)
        {
            if (f.error == null)
            {
                continue;
            }
            f.RemoveDownload();
        }

        Persistence.SetAreaDownloading(key, true);
    }

    /// <summary>
    /// Depth-first walk from dst along scene links, collecting each visited scene's chosen video.
    /// The done set stops cycles and repeat visits, and a destination with no scene entry is logged
    /// and skipped.
    /// </summary>
    private void AddToArea(ExperienceJson description, HashSet<SceneJson> done, HashSet<string> videos, string dst)
    {
	SceneJson dstj = description.GetScene(dst);
	if (dstj == null) {
	    Debug.Log("No JSON found for linked scene: " + dst);
	    return;
	}

        if (done.Contains(dstj))
        {
	    return;
        }
        done.Add(dstj);

        if (dstj.chosenVideo != null)
        {
            videos.Add(dstj.chosenVideo);
        }
        foreach (LinkJson l in dstj.links)
        {
            AddToArea(description, done, videos, l.destination);
        }
    }

    /// <summary>
    /// Returns null when nothing has loaded yet or no scene is marked home.
    /// </summary>
    public static string Home()
    {
        if (experience == null)
        {
            return null;
        }
        if (experience.home == null)
        {
            return null;
        }
        return experience.home.name;
    }

    /// <summary>
    /// Loads the active scene's video into the VideoSphere player only when that file is already
    /// fully playable; each missing piece is logged and leaves the player untouched.
    /// </summary>
    private void StartVideoSphere(ExperienceJson experience)
    {
        Debug.Log("starting video sphere");

        GameObject go = GameObject.Find("VideoSphere");
        if (go == null)
        {
            Debug.Log("Couldn't find VideoSphere");
            return;
        }

        Player player = go.GetComponent<Player>();
        if (player == null)
        {
            Debug.Log("VideoSphere doesn't have a video player");
            return;
        }

        Scene currentScene = SceneManager.GetActiveScene();
        string sceneName = currentScene.name;

        SceneJson sceneDescription = experience.GetScene(sceneName);
	if (sceneDescription == null) {
	    /* This is the expected path when the sceneName is "DRM" */
	    return;
	}

        string video = sceneDescription.chosenVideo;
        if (video == null)
        {
            Debug.Log("No video in scene description, but scene contains a video sphere.");
            return;
        }

        FileStatus f = GetFile(video);
        if (f == null)
        {
            // Don't expect to ever get here, but the ExperienceLoader is broken
            // so protect against a NullPointerException anyway.
            return;
        }
        if (!f.canPlay)
        {
            Debug.Log("Not supposed to end up in a scene for a video we don't have locally, but did anyway: " + f.video);
            return;
        }

        Debug.Log("Setting video source to " + f.path);
        player.Load(f.path);
    }

    /// <summary>
    /// Only the first instance to start fills the static tables; later instances just refresh the
    /// debug flag and load their scene's video.
    /// </summary>
    void Start()
    {
        staticFakeCanPlay = this.fakeCanPlay;

        if (files == null)
        {
            // Both must run before GetFile creates any FileStatus, since the constructor captures
            // these values.
            this.initServerURL();
            this.initExternalPath();

            files = new Dictionary<string, FileStatus>();
            areas = new Dictionary<string, List<FileStatus>>();

            TextAsset textAsset = Resources.Load("experience") as TextAsset;
            experience = JsonUtility.FromJson<ExperienceJson>(textAsset.text);
            // Index by scene name for GetScene; if several scenes are marked home, the last one
            // wins.
            experience.index = new Dictionary<string, SceneJson>();
            foreach (SceneJson s in experience.scenes)
            {
                experience.index[s.name] = s;
                if (s.home)
                {
                    experience.home = s;
                }
            }

            fileList = new List<FileStatus>();

            // Each scene gets its current video if already local, else the first local old video,
            // else the current video so it can be downloaded.
            foreach (SceneJson s in experience.scenes)
            {
                FileStatus f = GetFile(s.video);
                if (f.ExistsLocally())
                {
                    s.chosenVideo = s.video;
                }
                if (s.chosenVideo == null)
                {
                    foreach (string video in s.oldVideos)
                    {
                        f = GetFile(video);
                        if (f.ExistsLocally())
                        {
                            s.chosenVideo = video;
                            break;
                        }
                    }
                }
                if (s.chosenVideo == null)
                {
                    s.chosenVideo = s.video;
                }
                fileList.Add(GetFile(s.chosenVideo));
            }
            if (experience.home != null)
            {
                if (experience.home.video != null)
                {
                    GetFile(experience.home.chosenVideo);
                }
            }

            // find all the distinct areas:
            // start from one scene
            // add all the scenes that scene links to
            // all the scenes those scenes link to, recursively

            foreach (SceneJson s in experience.scenes)
            {
                foreach (LinkJson l in s.links)
                {
                    // The link's own source scene is pre-marked done, so its video stays out of
                    // the area even when links lead back to it.
                    HashSet<SceneJson> done = new HashSet<SceneJson>();
                    done.Add(s);

                    HashSet<string> doneVideos = new HashSet<string>();
                    AddToArea(experience, done, doneVideos, l.destination);

                    List<FileStatus> area = new List<FileStatus>();
                    foreach (string video in doneVideos)
                    {
                        area.Add(GetFile(video));
                    }

                    string key = ExperienceLoader.AreaKey(s.name, l.destination);
                    areas[key] = area;
                }
            }

            // Init runs only after every FileStatus exists and every area is built.
            foreach (FileStatus f in fileList)
            {
                f.Init();
            }
        }

        this.StartVideoSphere(experience);
    }

    /// <summary>
    /// Polls every file first so the area scan below sees this frame's state.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < fileList.Count; i++)
        {
            fileList[i].Update();
        }

        foreach (KeyValuePair<string, List<FileStatus>> kv in areas)
        {
            if (!Persistence.GetAreaDownloading(kv.Key))
            {
                continue;
            }

            // Files are taken in list order and the first one that is not playable ends the scan,
            // starting a download only if it has neither an error nor a running download. So each
            // area runs one download at a time, and a failed file holds the area until
            // StartDownload clears it.
            bool allAreDownloaded = true;
            for (int i = 0; i < kv.Value.Count; i++)
            {
                FileStatus f = kv.Value[i];

                if (f.canPlay)
                {
                    continue;
                }
                if (f.error != null)
                {
                    allAreDownloaded = false;
                    break;
                }
                if (f.isDownloading)
                {
                    allAreDownloaded = false;
                    break;
                }
                f.StartDownload();
                allAreDownloaded = false;
                break;
            }

            // The flag is cleared only once every file in the area is playable.
            if (allAreDownloaded)
            {
                Persistence.SetAreaDownloading(kv.Key, false);
            }
        }
    }

}
