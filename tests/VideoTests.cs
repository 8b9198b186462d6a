/*
 * Checks how the VideoSphere player keeps its place between scenes. LaunchWithLocalVideos puts
 * Home.mp4 and Beach-2.mp4 in an external folder, so no server is needed. Positions are in
 * milliseconds: 4 s of play reads about 4000. Setting length to 2 in the load setup, before Start,
 * makes the end arrive after two seconds. Without a next scene the video wraps to the start. With
 * one, that scene loads and Home's stored position becomes 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Job 6: the video resumes where it was left, loops, or moves on to the next scene.
/// </summary>
public class VideoTests
{
    static MediaPlayerCtrl Video()
    {
        return Run.Get<MediaPlayerCtrl>("VideoSphere");
    }

    static void LaunchWithLocalVideos()
    {
        Run.Launch(Server.Nowhere());
        Scenes.externals.Add(Run.Folder("Home.mp4", "Beach-2.mp4"));
    }

    [Fact]
    public void ComingBackResumesOneSecondBeforeWhereItWasLeft()
    {
        LaunchWithLocalVideos();
        Run.Load("Home");
        Run.Seconds(4);
        int left = Video().GetSeekPosition();
        Assert.InRange(left, 3800, 4100);
        Run.Load("Beach");
        Run.Seconds(1);
        Run.Load("Home");
        Engine.Frame(Run.Frame);
        // Example: leaving Home at 4000 expects 3000 to 3050 on return, one second back plus the
        // few frames played since.
        Assert.InRange(Video().GetSeekPosition(), left - 1000, left - 950);
    }

    [Fact]
    public void AtTheEndTheVideoStartsOver()
    {
        LaunchWithLocalVideos();
        Run.Load("Home", _ => Video().length = 2);
        Run.Seconds(2.5f);
        int position = Video().GetSeekPosition();
        // At 2.5 s into a 2 s video, a position between 1 and 1000 shows that it wrapped instead
        // of stopping at the end.
        Assert.InRange(position, 1, 1000);
        Run.Seconds(0.5f);
        // A later, larger position shows that it kept playing after wrapping.
        Assert.True(Video().GetSeekPosition() > position);
    }

    [Fact]
    public void WithNextSceneTheEndLoadsItAndZeroesTheLeftScene()
    {
        LaunchWithLocalVideos();
        Run.Load("Home", _ =>
        {
            Video().length = 2;
            // The next scene is set before Start, together with the length, so the first end of
            // the video already triggers the change.
            Run.Get<VideoSeekManager>("VideoSphere").nextScene = "Reef";
        });
        Run.Seconds(2.5f);
        Assert.Equal("Reef", SceneManager.GetActiveScene().name);
        Assert.Equal(0, VideoSeekStore.Get("Home"));
    }
}
