/*
 * Simulates a download for testing: the size is 1 until one second after construction, then 864
 * MiB, and after StartDownload the downloaded count grows linearly over the given duration.
 * UpdateHandlers fires when a download finishes, fails or is cancelled, and Update must be called
 * every frame to advance it.
 */
using System;
using UnityEngine;

public class MockDownloader : IDownloader
{
    private long downloaded;
    private long size;
    private string error;
    private float start;
    private float duration;
    private bool willError;
    private float sizeRequestEnd;

    public MockDownloader(float durationArg, bool willErrorArg)
    {
        this.size = 1;
        this.downloaded = 0;
        this.duration = durationArg;
        this.willError = willErrorArg;
        this.sizeRequestEnd = Time.time + 1;
    }

    public long Downloaded()
    {
        return this.downloaded;
    }
    
    public long Size()
    {
        return this.size;
    }
    
    public string Error()
    {
        return this.error;
    }

    public event Updater UpdateHandlers;

    private void UpdateSizeRequest()
    {
        if (this.sizeRequestEnd <= 0)
        {
            return;
        }
        if (Time.time < this.sizeRequestEnd)
        {
            return;
        }
        // 864 times 2^20 is 905,969,664 bytes.
        this.size = 864 * (long)Math.Pow(2, 20);
        this.sizeRequestEnd = 0;
    }

    private void UpdateDownload()
    {
        // A start of 0 means no download is running.
        if (this.start == 0)
        {
            return;
        }
        if (this.error != null)
        {
            return;
        }
        // Example: duration 10 with 5 seconds elapsed gives ratio 0.5 and 452,984,832 bytes once
        // the size is known.
        float ratio = Mathf.Clamp((Time.time - this.start) / this.duration, 0, 1);
        this.downloaded = (long)Math.Min((double)size * ratio, size);
        // A planned error fires only once, past the halfway point, and resets the count to 0.
        if (this.willError && ratio > .5)
        {
            this.start = 0;
            this.error = "Mock error";
            this.downloaded = 0;
            this.willError = false;
            this.UpdateHandlers();
            return;
        }
        if (this.downloaded >= this.size)
        {
            this.start = 0;
            this.UpdateHandlers();
            return;
        }
    }
    
    public void Update()
    {
        this.UpdateSizeRequest();
        this.UpdateDownload();
    }

    public void CancelDownload()
    {
        if (this.start == 0)
        {
            return;
        }
        this.start = 0;
        this.downloaded = 0;
        this.UpdateHandlers();
    }

    public bool IsDownloading()
    {
        return (this.start > 0 && this.downloaded < this.size);
    }
    
    public void StartDownload()
    {
        this.error = null;
        this.start = Time.time;
    }
}
