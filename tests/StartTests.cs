/*
 * Runs the entitlement check and an area download through the real scenes. With the entitlement
 * flag off, the DRM scene settles on the refusal panel and stays in DRM. With it on, it shows
 * Loading and moves to Home one frame later. The download test serves two files, sends
 * StartDownload to Beach_Replace, and waits in real time for the CanPlay animator bool. It then
 * compares both saved files byte for byte and checks that the PlayerPrefs area flag goes from 1
 * back to 0.
 */
using System.IO;
using Oculus.Platform;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Job 1 (the entitlement check) and job 4 (downloading an area), through the example's scenes.
/// </summary>
public class StartTests
{
    [Fact]
    public void RefusedStaysFrustratedAndEntitledLoadsHome()
    {
        Run.Launch(Server.Nowhere());
        Run.Load("DRM");
        // Half a second gives the check time to finish and swap the Checking panel for the refusal
        // one.
        Run.Seconds(0.5f);
        Assert.True(GameObject.Find("/Canvas/TrackingSpace/Frustrated").activeSelf);
        Assert.False(GameObject.Find("/Canvas/TrackingSpace/Checking").activeSelf);
        Assert.Equal("DRM", SceneManager.GetActiveScene().name);

        // The flag is static and Run.Launch doesn't reset it, so the finally block below puts it
        // back for later tests.
        Entitlements.entitled = true;
        try
        {
            Run.Load("DRM");
            Assert.True(GameObject.Find("/Canvas/TrackingSpace/Loading").activeSelf);
            Assert.False(GameObject.Find("/Canvas/TrackingSpace/Frustrated").activeSelf);
            Engine.Frame(Run.Frame);
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }
        finally
        {
            Entitlements.entitled = false;
        }
    }

    [Fact]
    public void StartDownloadFetchesTheWholeAreaAndClearsItsFlag()
    {
        using (Server server = new Server("Beach-2.mp4", "Reef.mp4"))
        {
            string data = Run.Launch(server.URL);
            Run.Load("Home");
            GameObject.Find("Links/Beach_Replace").SendMessage("StartDownload");
            // The flag is already 1 straight after the message, before any frame runs.
            Assert.Equal(1, PlayerPrefs.GetInt("AreaDownloading:Home,Beach", 0));

            Run.Until(() => Run.Get<Animator>("Links/Beach_Replace").GetBool("CanPlay"));
            Assert.Equal(server.files["Beach-2.mp4"], File.ReadAllBytes(Path.Combine(data, "Beach-2.mp4")));
            // Reef.mp4 is saved along with Beach-2.mp4, so the Beach area covers both files.
            Assert.Equal(server.files["Reef.mp4"], File.ReadAllBytes(Path.Combine(data, "Reef.mp4")));
            Assert.Equal(0, PlayerPrefs.GetInt("AreaDownloading:Home,Beach", 0));
        }
    }
}
