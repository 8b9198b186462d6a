/*
 * Polls the downloaders as callers do: UnityDownloader against a local Server on real threads, so
 * the tests wait with a time limit, and MockDownloader on frame time, so they step frames and
 * Update by hand. Each test counts UpdateHandlers calls to see when a run has ended.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 12: the downloaders that callers poll, real (UnityDownloader) and simulated (MockDownloader).
/// </summary>
public class DownloaderTests
{
    static void Wait(Func<bool> condition)
    {
        // Spins for up to ten seconds and fails the test with "timed out" if the condition never
        // holds.
        Assert.True(SpinWait.SpinUntil(condition, 10000), "timed out");
    }

    /// <summary>
    /// The caller updates the mock once a frame.
    /// </summary>
    static void Play(MockDownloader mock, float seconds)
    {
        // Frame first, then Update, once per Run.Frame step until the seconds are used up.
        for (float t = 0; t < seconds; t += Run.Frame)
        {
            Engine.Frame(Run.Frame);
            mock.Update();
        }
    }

    [Fact]
    public void UnityDownloaderAsksTheSizeThenDownloadsTheFile()
    {
        using (Server server = new Server("Reef.mp4"))
        {
            string file = Path.Combine(Run.Folder(), "Reef.mp4");
            UnityDownloader downloader = new UnityDownloader(server.URL.Replace("http:", "https:") + "Reef.mp4", file, 1, 0);
            // Size is known before StartDownload, for the https form of the URL as well as the
            // plain one.
            Wait(() => downloader.Size() == server.files["Reef.mp4"].Length);
            UnityDownloader unknown = new UnityDownloader(server.URL + "Reef.mp4", file, 0, 0);
            Wait(() => unknown.Size() == server.files["Reef.mp4"].Length);
            int ended = 0;
            downloader.UpdateHandlers += () => ended++;
            downloader.StartDownload();
            // The first UpdateHandlers call marks the end: the whole file is on disk and no error
            // is reported.
            Wait(() => ended == 1);
            Assert.Equal(server.files["Reef.mp4"], File.ReadAllBytes(file));
            Assert.Equal(downloader.Size(), downloader.Downloaded());
            Assert.False(downloader.IsDownloading());
            Assert.Null(downloader.Error());
        }
    }

    [Fact]
    public void UnityDownloaderErrorOrCancelDropsThePartialFile()
    {
        using (Server server = new Server("Reef.mp4"))
        {
            string file = Path.Combine(Run.Folder(), "Beach.mp4");
            File.WriteAllText(file, "partial");
            UnityDownloader downloader = new UnityDownloader(server.URL + "Beach.mp4", file, 5, 0);
            int ended = 0;
            downloader.UpdateHandlers += () => ended++;
            downloader.StartDownload();
            Wait(() => ended == 1);
            Assert.Contains("404", downloader.Error());
            // A 404 deletes the file at the target path, even one the downloader never wrote.
            Assert.False(File.Exists(file));

            server.hold = true;
            downloader = new UnityDownloader(server.URL + "Reef.mp4", file, 5, 0);
            downloader.UpdateHandlers += () => ended++;
            downloader.StartDownload();
            Assert.True(downloader.IsDownloading());
            // With the server holding its answer, the cancel lands mid-request; it still ends the
            // run once and leaves no file.
            downloader.CancelDownload();
            Wait(() => ended == 2);
            Assert.False(downloader.IsDownloading());
            Assert.Equal(0, downloader.Downloaded());
            Assert.False(File.Exists(file));
        }
    }

    [Fact]
    public void MockDownloaderFailsOnceAtHalfThenSucceeds()
    {
        Engine.Frame(Run.Frame);
        MockDownloader mock = new MockDownloader(4, true);
        int ended = 0;
        mock.UpdateHandlers += () => ended++;
        mock.StartDownload();
        Play(mock, 1.1f);
        // 864L << 20 is 864 MiB, or 905,969,664 bytes; after 1.1 s of frames the size is known and
        // the run goes on, and by 2.1 s it has failed with its bytes reset.
        Assert.Equal(864L << 20, mock.Size());
        Assert.True(mock.IsDownloading());
        Play(mock, 1);
        Assert.Equal("Mock error", mock.Error());
        Assert.Equal(0, mock.Downloaded());
        Assert.Equal(1, ended);

        mock.StartDownload();
        Play(mock, 2);
        // The retry doesn't fail: about half the size after 2 s, all of it after a further 2.1 s,
        // and a second end call.
        Assert.InRange(mock.Downloaded(), mock.Size() / 3, mock.Size() * 2 / 3);
        Play(mock, 2.1f);
        Assert.Equal(mock.Size(), mock.Downloaded());
        Assert.False(mock.IsDownloading());
        Assert.Equal(2, ended);
    }

    [Fact]
    public void MockDownloaderCancelStopsAndCountsBackToZero()
    {
        Engine.Frame(Run.Frame);
        MockDownloader mock = new MockDownloader(4, false);
        int ended = 0;
        mock.UpdateHandlers += () => ended++;
        mock.StartDownload();
        Play(mock, 2);
        Assert.True(mock.Downloaded() > 0);
        mock.CancelDownload();
        // CancelDownload fires the end handler at once, without a frame, and later frames don't
        // resume counting.
        Assert.Equal(1, ended);
        Assert.Equal(0, mock.Downloaded());
        Assert.False(mock.IsDownloading());
        Play(mock, 1);
        Assert.Equal(0, mock.Downloaded());
    }
}
