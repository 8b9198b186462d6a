/*
 * Loads scenes against folders and preferences set up by each test and reads which file the
 * VideoSphere's MediaPlayerCtrl was given, showing the order in which a stored, external or
 * bundled video is chosen.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 2: which video each scene plays, and when the VideoSphere gets it.
/// </summary>
public class ExperienceTests
{
    static string Playing()
    {
        return Run.Get<MediaPlayerCtrl>("VideoSphere").m_strFileName;
    }

    [Fact]
    public void SceneWithOnlyAnOldVideoInAnExternalFolderPlaysIt()
    {
        Run.Launch(Server.Nowhere());
        string external = Run.Folder("Beach.mp4");
        // A listed folder that doesn't exist is passed over for the next one.
        Scenes.externals.Add(Path.Combine(external, "missing"));
        Scenes.externals.Add(external);
        Run.Load("Beach");
        Assert.Equal("file://" + external + "/Beach.mp4", Playing());
        Assert.Contains("playing", Run.Get<MediaPlayerCtrl>("VideoSphere").ToString());
    }

    [Fact]
    public void StoredCurrentVideoWinsAndBundledOrMissingVideosFollowTheRules()
    {
        string bundle = Run.Folder();
        Directory.CreateDirectory(Path.Combine(bundle, "Resources"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "experience.json"), Path.Combine(bundle, "Resources", "experience.json"));
        File.WriteAllText(Path.Combine(bundle, "Resources", "StreamingAssets.json"), "{\"entries\": [{\"name\": \"Reef.mp4\", \"size\": 1000}]}");
        string data = Run.Launch(Server.Nowhere());
        Scenes.externals.Add(Run.Folder("Beach.mp4"));
        File.WriteAllBytes(Path.Combine(data, "Beach-2.mp4"), new byte[700]);
        PlayerPrefs.SetString("FileSize:Beach-2.mp4", "v1:700");
        // The bundle's list is read once a launch.
        Action reload = () => typeof(StreamingAssets).GetField("entries", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, typeof(StreamingAssets).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
        // reload reruns StreamingAssets' private Load into its private entries field, so the list
        // is read from the bundle folder set here; finally restores dataPath and reloads again so
        // later tests see the default list.
        Application.dataPath = bundle;
        try
        {
            reload();
            Run.Load("Beach");
            // The stored Beach-2.mp4 matches its stored size of 700 and wins over the external
            // Beach.mp4; Reef is only in the bundle's list, and Home plays nothing.
            Assert.Equal("file://" + data + "/Beach-2.mp4", Playing());
            Run.Load("Reef");
            Assert.Equal("file://" + bundle + "/StreamingAssets/Reef.mp4", Playing());
            Run.Load("Home");
            Assert.Null(Playing());
        }
        finally
        {
            Application.dataPath = AppContext.BaseDirectory;
            reload();
        }
    }

    [Fact]
    public void StoredFileOfAnotherSizeThanStoredIsNotLocal()
    {
        string data = Run.Launch(Server.Nowhere());
        string external = Run.Folder("Beach.mp4");
        Scenes.externals.Add(external);
        File.WriteAllBytes(Path.Combine(data, "Beach-2.mp4"), new byte[300]);
        PlayerPrefs.SetString("FileSize:Beach-2.mp4", "v1:700");
        Run.Load("Beach");
        // 300 bytes against the stored 700 means the stored copy doesn't count, so the external
        // file plays.
        Assert.Equal("file://" + external + "/Beach.mp4", Playing());
    }
}
