/*
 * Loads Home with a Server, or none, drives the Beach link by messages, and reads its Animator's
 * flags and progress and the Detail Text to follow the area from startable through downloading to
 * playable or error.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 3: a link's Animator and its DetailText follow the state of the area behind it.
/// </summary>
public class LinkTests
{
    const string Link = "Links/Beach_Replace";
    const string Detail = Link + "/Distance/Detail";

    static Animator Animator()
    {
        return Run.Get<Animator>(Link);
    }

    static Text Hover(bool over)
    {
        // 0.6 s of frames pass so the hover change is done before the Text is read.
        GameObject.Find(Detail).SendMessage("SetOverTrigger", over);
        Run.Seconds(0.6f);
        return Run.Get<Text>(Detail);
    }

    [Fact]
    public void StartableThenProgressingThenPlayableWithTheDetailTextOnHover()
    {
        using (Server server = new Server("Beach-2.mp4", "Reef.mp4"))
        {
            Run.Launch(server.URL);
            Run.Load("Home");
            Engine.Frame(Run.Frame);
            Assert.True(Animator().GetBool("CanDownload"));
            Text text = Hover(true);
            Assert.Equal("Beach", text.text);
            Assert.Equal(1f, text.color.a);

            // hold keeps the server from answering, so the download stays at 0% and the states in
            // between can be seen.
            server.hold = true;
            GameObject.Find(Link).SendMessage("StartDownload");
            Run.Seconds(0.6f);
            Assert.True(Animator().GetBool("IsDownloading"));
            Assert.False(Animator().GetBool("CanDownload"));
            Assert.StartsWith("Downloading: 0% of ", text.text);

            server.hold = false;
            Run.Until(() => Animator().GetBool("CanPlay"));
            Assert.False(Animator().GetBool("IsDownloading"));
            // Releasing hold lets it finish: progress reaches exactly 1, and hovering off leaves
            // the text transparent and disabled.
            Assert.Equal(1f, Animator().GetFloat("DownloadProgress"));
            text = Hover(false);
            Assert.Equal(0f, text.color.a);
            Assert.False(text.enabled);
        }
    }

    [Fact]
    public void NoServerIsWaitingToRetry()
    {
        // With no server reachable the download waits to retry: it is still downloading, not an
        // error.
        Run.Launch(Server.Nowhere());
        Run.Load("Home");
        GameObject.Find(Link).SendMessage("StartDownload");
        Run.Until(() => Hover(true).text == "Waiting to retry");
        Assert.True(Animator().GetBool("IsDownloading"));
        Assert.False(Animator().GetBool("Error"));
    }

    [Fact]
    public void MissingFileIsAnErrorThatHideErrorHidesAndStartDownloadRetries()
    {
        using (Server server = new Server("Reef.mp4"))
        {
            Run.Launch(server.URL);
            Run.Load("Home");
            GameObject.Find(Link).SendMessage("StartDownload");
            // The server lacks Beach-2.mp4, so the Beach download ends in the Error state;
            // HideError puts the area's name back.
            Run.Until(() => Animator().GetBool("Error"));
            Assert.Equal("Error Downloading!", Hover(true).text);
            GameObject.Find(Link).SendMessage("HideError");
            Run.Seconds(0.6f);
            Assert.Equal("Beach", Run.Get<Text>(Detail).text);

            // Adding the file lets the same link's next StartDownload reach CanPlay.
            server.files["Beach-2.mp4"] = new byte[3000];
            GameObject.Find(Link).SendMessage("StartDownload");
            // The removed download no longer counts: no bytes, not -1.
            Assert.Equal(0f, ExperienceLoader.Status("Home,Beach").progress);
            Run.Until(() => Animator().GetBool("CanPlay"));
        }
    }

    [Fact]
    public void StoredFilesOfUnknownSizeAreInitializingAndShortOnesStartable()
    {
        string data = Run.Launch(Server.Nowhere());
        File.WriteAllBytes(Path.Combine(data, "Beach-2.mp4"), new byte[10]);
        File.WriteAllBytes(Path.Combine(data, "Reef.mp4"), new byte[10]);
        Run.Load("Home");
        // Stored files with no stored size and no server leave every flag false, since their size
        // can't be checked.
        Run.Seconds(1);
        Assert.False(Animator().GetBool("CanDownload"));
        Assert.False(Animator().GetBool("IsDownloading"));
        Assert.False(Animator().GetBool("Error"));
        Assert.False(Animator().GetBool("CanPlay"));

        using (Server server = new Server("Beach-2.mp4", "Reef.mp4"))
        {
            data = Run.Launch(server.URL);
            // With the server up, a 10-byte Beach-2.mp4 counts as short and the area becomes
            // startable.
            File.WriteAllBytes(Path.Combine(data, "Beach-2.mp4"), new byte[10]);
            File.WriteAllBytes(Path.Combine(data, "Reef.mp4"), server.files["Reef.mp4"]);
            Run.Load("Home");
            Run.Until(() => Animator().GetBool("CanDownload"));
        }
    }

    [Fact]
    public void ALinkWithoutItsDetailTextStillDrivesItsAnimator()
    {
        Run.Launch(Server.Nowhere());
        // The callback renames the Detail object so it isn't found under its path; the link's
        // Animator must still be driven.
        Run.Load("Home", _ => GameObject.Find(Detail).name = "Elsewhere");
        Engine.Frame(Run.Frame);
        Assert.True(Animator().GetBool("CanDownload"));
    }

    [Fact]
    public void FakeCanPlayMakesEveryAreaPlayable()
    {
        Run.Launch(Server.Nowhere());
        // fakeCanPlay on the ExperienceLoader makes both links playable without any file or
        // server.
        Run.Load("Home", _ => Run.Get<ExperienceLoader>("ExperienceLoader").fakeCanPlay = true);
        Engine.Frame(Run.Frame);
        Assert.True(Animator().GetBool("CanPlay"));
        Assert.True(Run.Get<Animator>("Links/Reef_Replace").GetBool("CanPlay"));
    }
}
