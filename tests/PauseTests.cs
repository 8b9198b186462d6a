/*
 * Checks what pausing does to the running scene. The Pause helper holds the engine paused while
 * frames are run for the given seconds, then unpauses and runs one more frame so the resume
 * handling gets a frame to act in. The first test shows that a 20 s pause leaves the video stopped
 * and then playing again in the same scene. The second shows the demo rule: 11 s on Home stays
 * put, 5 s on Beach stays, but 11 s on Beach ends in the DRM scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Job 7: pausing the app pauses the video and recenters tracking; in demo mode a long pause away
/// from home starts over at the entitlement check.
/// </summary>
public class PauseTests
{
    static void Pause(float seconds)
    {
        Engine.Pause(true);
        Run.Seconds(seconds);
        Engine.Pause(false);
        Engine.Frame(Run.Frame);
    }

    [Fact]
    public void PauseStopsTheVideoAndResumePlaysOn()
    {
        Run.Launch(Server.Nowhere());
        Scenes.externals.Add(Run.Folder("Beach-2.mp4"));
        Run.Load("Beach");
        Run.Seconds(1);
        MediaPlayerCtrl video = Run.Get<MediaPlayerCtrl>("VideoSphere");
        // Run.Log captures console output only while the pause call runs, so the recenter message
        // must be printed during the pause itself.
        Assert.Contains("Tracking recentered", Run.Log(() => Engine.Pause(true)));
        Assert.Contains("stopped", video.ToString());
        Run.Seconds(20);
        Engine.Pause(false);
        Run.Seconds(1);
        Assert.Contains("playing", video.ToString());
        Assert.Equal("Beach", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DemoLongPauseAwayFromHomeGoesBackToTheCheck()
    {
        Run.Launch(Server.Nowhere());
        Scenes.demo = true;
        Run.Load("Home");
        // The pause here is longer than the one that later leaves Beach, so staying on Home shows
        // that Home is exempt.
        Pause(11);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);

        Run.Load("Beach");
        Pause(5);
        Assert.Equal("Beach", SceneManager.GetActiveScene().name);
        Pause(11);
        // One more frame is run before reading the active scene, giving the scene load that the
        // resume started a frame to finish.
        Engine.Frame(Run.Frame);
        Assert.Equal("DRM", SceneManager.GetActiveScene().name);
        // The entitlement flag is false here, so the check refuses and the refusal panel is what
        // shows.
        Assert.True(GameObject.Find("/Canvas/TrackingSpace/Frustrated").activeSelf);
    }
}
