/*
 * Downloads a URL to a local file in the background and exposes progress, size and error for
 * polling. The constructor starts a SizeRequest HEAD lookup when no usable size is given;
 * WebClient progress events later overwrite both size and bytes received. On completion the client
 * is cleared, the file is deleted after an error or cancel, and UpdateHandlers is raised. Only one
 * WebClient exists at a time, and StartDownload refuses to run while one is live.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

using UnityEngine;

public interface IDownloader {
    long Downloaded();
    long Size();
    string Error();
    void CancelDownload();
    bool IsDownloading();
    void StartDownload();
    event Updater UpdateHandlers;    
}

public delegate void Updater();

public class UnityDownloader : IDownloader {
    string url;
    string storage;

    long size = 1;
    long downloaded;
    string error;
    
    WebClient client;

    public UnityDownloader(string urlArg, string storageArg, long sizeArg, long downloadedArg) {
        url = HTTPSGate.Filter(urlArg);
        storage = storageArg;
        size = sizeArg;
        // A size of 1 or less counts as unknown, so the length is fetched asynchronously; SetSize
        // ignores the -1 that a failed lookup reports.
        if (sizeArg <= 1) {
            var request = new SizeRequest();
            request.Start(url, SetSize);
        }
        downloaded = downloadedArg;
    }

    public long Downloaded()
    {
        return downloaded;
    }

    public long Size()
    {
        return size;
    }

    void SetSize(long v)
    {
        if (v <= 0) {
            return;
        }
        size = v;
    }
    
    public string Error()
    {
        return error;
    }

    public void CancelDownload()
    {
        if(client == null) {
            return;
        }

        client.CancelAsync();
        // Cleared at once, but the cancellation still arrives later through
        // HandleDownloadComplete, which deletes the partial file.
        client = null;
    }

    public bool IsDownloading()
    {
        // Progress fills both counters, so downloaded reaching size ends this even before the
        // completion callback clears the client.
        return client != null && error == null && downloaded < size;
    }

    public event Updater UpdateHandlers;

    void HandleDownloadComplete(object sender, AsyncCompletedEventArgs evt)
    {
        bool ok = true;
        
        if(evt.Error != null) {
            ok = false;
            string msg = evt.Error.Message;
            if (string.IsNullOrEmpty(msg)) {
                msg = "mysterious error";
            }
            error = msg;
            Debug.Log("download errored: " + evt.Error);
        }
        
        if(evt.Cancelled) {
            ok = false;
            Debug.Log("download cancelled: " + storage);
        }

        if(!ok) {
            // network errored, no confidence in data
            // written, delete it
            try {
                File.Delete(storage);
            } catch (Exception e) {
                Debug.Log("deleting failed download: " + e);
            }
            downloaded = 0;
            if(size < 1) {
                // reset, was set to -1 to indicate error
                size = 1;
            }
        }
        
        client = null;
        // Raised with no null check, so at least one handler must be subscribed before a download
        // finishes.
        UpdateHandlers();
    }

    void HandleDownloadProgress(object sender, DownloadProgressChangedEventArgs e) {
        // TotalBytesToReceive is -1 when the server sends no length, and it replaces any size
        // found earlier.
        size = e.TotalBytesToReceive;
        downloaded = e.BytesReceived;
    }

    public void StartDownload()
    {
        if(client != null) {
            Debug.Log("call CancelDownload first");
            return;
        }
        
        // Clearing the previous error lets IsDownloading report true again after a failed attempt.
        error = null;
        client = new WebClient();
        client.DownloadProgressChanged += HandleDownloadProgress;
        client.DownloadFileCompleted += HandleDownloadComplete;
        client.DownloadFileAsync(new System.Uri(url), storage);
    }
}
