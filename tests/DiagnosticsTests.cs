/*
 * Adds the diagnostic scripts to fresh objects in the Test scene and checks what they log, show or
 * write as frames pass; the last test checks Quiet by itself.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Xunit;

/// <summary>
/// Job 11: the diagnostics.
/// </summary>
public class DiagnosticsTests
{
    [Fact]
    public void FpsAndPositionAreLoggedOnceAnInterval()
    {
        Run.Load("Test");
        GameObject camera = new GameObject("Camera");
        camera.transform.localPosition = new Vector3(1, 2, 3);
        camera.AddComponent<FPS>();
        camera.AddComponent<DebugPrintPosition>();
        // Five seconds at the fixed frame step must give exactly one line of each kind; the ranges
        // let the rate round either way around 60.
        string log = Run.Log(() => Run.Seconds(5));
        Assert.Single(Regex.Matches(log, "FPSLogger Min:(59|60), Max:(60|61), Avg:(60|61)\n"));
        Assert.Single(Regex.Matches(log, "Camera position: \\(1.0, 2.0, 3.0\\)"));
    }

    [Fact]
    public void DebugRayRunsFromTheMainCamera()
    {
        Run.Load("Test");
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<DebugRay>();
        // Without the MainCamera tag Camera.main finds nothing, so DebugRay's frame logs a
        // NullReferenceException.
        Assert.Contains("NullReferenceException", Run.Log(() => Engine.Frame(Run.Frame)));
        camera.tag = "MainCamera";
        Assert.DoesNotContain("Error", Run.Log(() => Engine.Frame(Run.Frame)));
    }

    [Fact]
    public void VRFPSCounterShowsTheRateAndFTogglesIt()
    {
        Run.Load("Test");
        Text text = new GameObject("FPS").AddComponent<Text>();
        text.gameObject.AddComponent<VRFPSCounter>();
        Run.Seconds(2);
        Assert.Equal("60 fps", text.text);
        Engine.Press(KeyCode.F);
        // Each press needs a frame before the Text's enabled flag flips.
        Engine.Frame(Run.Frame);
        Assert.False(text.enabled);
        Engine.Press(KeyCode.F);
        Engine.Frame(Run.Frame);
        Assert.True(text.enabled);
    }

    [Fact]
    public void ScreenShotBoxWritesAScreenshotEachFrame()
    {
        string data = Run.Launch(Server.Nowhere());
        Run.Load("Test");
        new GameObject("Box").AddComponent<screenShotBox>();
        Engine.Frame(Run.Frame);
        // Run.Launch returns the data folder, where the screenshot is expected after a single
        // frame.
        Assert.True(File.Exists(Path.Combine(data, "Screenshot.png")));
    }

    [Fact]
    public void QuietDropsARepeatUntilReset()
    {
        Assert.True(Quiet.Log("test", "A"));
        Assert.False(Quiet.Log("test", "A"));
        Assert.True(Quiet.Log("other", "A"));
        Assert.True(Quiet.Log("test", "B"));
        // A passes again once B has come between, so only a repeat of the latest message is
        // dropped, and Reset clears even that.
        Assert.True(Quiet.Log("test", "A"));
        Quiet.Reset();
        Assert.True(Quiet.Log("test", "A"));
    }
}
