/*
 * Moves between scenes by link selection, the gaze ring on Back and the Escape key, checking the
 * active scene and what Escape logs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Job 5: selecting a link, the back ring, and the back button.
/// </summary>
public class NavigationTests
{
    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static string Escape()
    {
        // Returns what was logged while Escape was pressed and 0.1 s of frames ran.
        return Run.Log(() =>
        {
            Engine.Press(KeyCode.Escape);
            Run.Seconds(0.1f);
        });
    }

    [Fact]
    public void SelectingALinkLoadsItsSceneAndTheBackButtonReturns()
    {
        Run.Launch(Server.Nowhere());
        Run.Load("Home");
        GameObject.Find("Links/Beach_Replace/BeachRotation").SendMessage("SelectSceneFromObject");
        Engine.Frame(Run.Frame);
        Assert.Equal("Beach", Scene());
        Escape();
        Assert.Equal("Home", Scene());
        // At Home, Escape logs that the platform menu opens and leaves the scene as it is.
        Assert.Contains("Platform menu opens", Escape());
        Assert.Equal("Home", Scene());
    }

    [Fact]
    public void GazingAtBackLongEnoughLoadsHome()
    {
        Run.Launch(Server.Nowhere());
        Run.Load("Reef");
        GameObject.Find("Back").SendMessage("StartProgress");
        Run.Seconds(1);
        GameObject.Find("Back").SendMessage("StopProgress");
        Run.Seconds(1);
        // One second of gaze isn't enough, and StopProgress hides the ring; 1.3 s loads Home.
        Assert.Equal("Reef", Scene());
        Assert.False(GameObject.Find("Back/ProgressRing").activeSelf);

        GameObject.Find("Back").SendMessage("StartProgress");
        Run.Seconds(1.3f);
        Assert.Equal("Home", Scene());
    }

    [Fact]
    public void DemoBackButtonClearsSeekPositionsOnlyAtHome()
    {
        Run.Launch(Server.Nowhere());
        Scenes.demo = true;
        VideoSeekStore.Set("Beach", 5000);
        Run.Load("Reef");
        Escape();
        // In demo mode, Escape away from Home keeps the seek positions; at Home it clears them
        // instead of opening the platform menu.
        Assert.Equal(5000, VideoSeekStore.Get("Beach"));
        Run.Load("Home");
        Assert.DoesNotContain("Platform menu opens", Escape());
        Assert.Equal(0, VideoSeekStore.Get("Beach"));
        Assert.Equal("Home", Scene());
    }
}
