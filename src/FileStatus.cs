/*
 * Tracks one video's availability by probing, in order, the app's streaming assets, an external
 * directory, app storage, the saved size, the Android download manager and a size query to the
 * server. Each Check method caches its probe behind a checked flag, and the Update methods combine
 * the results into the public fields ExperienceLoader reads. Init must run before polling: it
 * fixes the local path, drops finished download records whose file is gone, and computes the first
 * state. Update then refreshes the state each frame until the file is playable, after which it
 * stays fixed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class FileStatus
{
    /// <summary>
    /// Size 1 means unknown; canPlay and the area totals treat only sizes above 1 as real.
    /// </summary>
    public long size = 1;
    public bool canPlay = false;
    public bool canDownload = false;
    public string error = null;
    public string waiting = null;
    public bool isDownloading = false;
    public long downloaded = 0;

    public string path = null;
    public string video;

    private string externalPath;
    private string serverURL;

    private bool checkedBundle = false;
    private bool foundInBundle = false;
    private string pathInBundle = null;

    private bool checkedExternal = false;
    private bool foundInExternal = false;
    private string pathInExternal = null;

    private bool checkedStorage = false;
    private bool foundInStorage = false;
    private string pathInStorage = null;

    private bool downloaderChecked = false;
    private bool cloudChecked = false;

    private bool sizeIsValid = false;

    private long sizeInBundle = -1;
    private long sizeInExternal = -1;
    private long sizeInStorage = -1;
    private long sizeInPersistence = -1;
    private long downloadID = -1;
    private long sizeInCloud = -1;

    public FileStatus(string videoArg, string externalPathArg, string serverURLArg)
    {
        this.video = videoArg;
        this.externalPath = externalPathArg;
        // Escaping turns the name into one URL segment; a space, for example, is sent as %20.
        this.serverURL = serverURLArg + Uri.EscapeDataString(this.video);
        Debug.Log("url:" + this.serverURL);
    }

    /// <summary>
    /// Returns -1 for a missing file so callers can test for a negative size.
    /// </summary>
    private static long FileSize(string filename)
    {
        try
        {
            FileInfo fi = new FileInfo(filename);
            return fi.Length;
        }
        catch (FileNotFoundException)
        {
            return -1;
        }
    }

    private void PersistSize()
    {
        Persistence.SetFileSize(this.video, this.size);
    }

    private void CheckBundle()
    {
        if (this.checkedBundle)
        {
            return;
        }
        this.checkedBundle = true;

        this.pathInBundle = Path.Combine(Application.streamingAssetsPath, this.video);
        this.foundInBundle = StreamingAssets.Contains(this.video);
        if (!this.foundInBundle)
        {
            return;
        }
        this.sizeInBundle = StreamingAssets.Size(this.video);
        Quiet.Log("bundle", "Found in bundle: " + this.pathInBundle);
    }

    private void CheckExternal()
    {
        if (this.checkedExternal)
        {
            return;
        }
        this.checkedExternal = true;

        if (this.externalPath == null)
        {
            this.foundInExternal = false;
            return;
        }
        this.pathInExternal = Path.Combine(this.externalPath, this.video);
        this.sizeInExternal = FileSize(this.pathInExternal);
        if (this.sizeInExternal < 0)
        {
            return;
        }
        this.foundInExternal = true;

        Quiet.Log("external", "Found in external: " + this.pathInExternal);
    }

    private void CheckStorage()
    {
        if (this.checkedStorage)
        {
            return;
        }
        this.checkedStorage = true;

        this.pathInStorage = Path.Combine(Application.persistentDataPath, this.video);
        this.sizeInStorage = FileSize(this.pathInStorage);
        if (this.sizeInStorage < 0)
        {
            this.foundInStorage = false;
            return;
        }
        this.foundInStorage = true;
        Debug.Log("Found in cache: " + this.pathInStorage);
    }

    /// <summary>
    /// Not cached, unlike the other checks; a video with no saved size reads as -1.
    /// </summary>
    private void CheckPersistence()
    {
        this.sizeInPersistence = Persistence.GetFileSize(this.video);
    }

    /// <summary>
    /// Looks up a download by URL only while no ID is known, and once downloaderChecked is set it
    /// is not looked up again until RemoveDownload or ClearDeletedDownloads clears the flag.
    /// </summary>
    private void CheckDownloader()
    {
        if (this.downloaderChecked)
        {
            return;
        }
        this.downloaderChecked = true;

        if (this.downloadID == -1)
        {
            this.downloadID = AndroidDownloader.ID(this.serverURL);
            if (this.downloadID == -1)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Sends the size request once; the answer arrives later through CloudHandler, which runs
    /// UpdateAll again.
    /// </summary>
    private void CheckCloud()
    {
        if (this.cloudChecked)
        {
            return;
        }
        this.cloudChecked = true;

        SizeRequest sizeReq = new SizeRequest();
        sizeReq.Start(this.serverURL, this.CloudHandler);
    }

    private void CloudHandler(long s)
    {
        this.sizeInCloud = s;
        this.UpdateAll();
    }

    /// <summary>
    /// Once sizeIsValid is set the size is never recomputed. A size reported by an active download
    /// is stored and saved but does not set sizeIsValid, so later calls keep asking.
    /// </summary>
    private void UpdateSize()
    {
        if (this.sizeIsValid)
        {
            return;
        }
        // first, if video was bundled with APK, use that!
        this.CheckBundle();
        if (this.foundInBundle)
        {
            this.sizeIsValid = true;
            this.size = this.sizeInBundle;
            return;
        }

        this.CheckExternal();
        if (this.foundInExternal)
        {
            this.sizeIsValid = true;
            this.size = this.sizeInExternal;
            return;
        }

        // next, did we just download it?
        this.CheckPersistence();
        // A saved size counts only when above zero; the default -1 falls through.
        if (this.sizeInPersistence > 0)
        {
            this.sizeIsValid = true;
            this.size = this.sizeInPersistence;
            return;
        }

        // next, are we downloading it?
        this.CheckDownloader();
        if (this.downloadID != -1)
        {
            long s = AndroidDownloader.Size(this.downloadID);
            if (s >= 1)
            {
                this.size = s;
                this.PersistSize();
                return;
            }
        }

        // next, try the cloud.
        this.CheckCloud();
        if (this.sizeInCloud > 0)
        {
            this.sizeIsValid = true;
            this.size = this.sizeInCloud;
            this.PersistSize();
            return;
        }
    }

    /// <summary>
    /// An active download's byte count takes precedence over whatever file is in storage.
    /// </summary>
    private void UpdateDownloaded()
    {
        this.CheckBundle();
        if (this.foundInBundle)
        {
            this.downloaded = this.sizeInBundle;
            return;
        }

        this.CheckExternal();
        if (this.foundInExternal)
        {
            this.downloaded = this.sizeInExternal;
            return;
        }

        this.CheckDownloader();
        if (this.downloadID != -1)
        {
            this.downloaded = AndroidDownloader.Downloaded(this.downloadID);
            return;
        }

        this.CheckStorage();
        if (this.foundInStorage)
        {
            this.downloaded = this.sizeInStorage;
            return;
        }

        this.downloaded = 0;
    }

    /// <summary>
    /// Playable means a known size above 1 that equals the bytes found; size 1000 with 999
    /// downloaded is not playable.
    /// </summary>
    private void UpdateCanPlay()
    {
        this.UpdateSize();
        if (!this.sizeIsValid)
        {
            this.canPlay = false;
            return;
        }

        this.UpdateDownloaded();
        this.canPlay = (this.size > 1 && this.downloaded == this.size);
    }

    /// <summary>
    /// Bundled, external or complete files report false without asking the downloader.
    /// </summary>
    private void UpdateIsDownloading()
    {
        this.CheckBundle();
        if (this.foundInBundle)
        {
            this.isDownloading = false;
            return;
        }

        this.CheckExternal();
        if (this.foundInExternal)
        {
            this.isDownloading = false;
            return;
        }

        this.UpdateSize();
        if (this.sizeIsValid)
        {
            this.UpdateDownloaded();
            if (this.size > 1 && this.downloaded == this.size)
            {
                this.isDownloading = false;
                return;
            }
        }

        this.CheckDownloader();
        if (this.downloadID != -1)
        {
            this.isDownloading = AndroidDownloader.IsDownloading(this.downloadID);
            return;
        }

        this.isDownloading = false;
    }

    /// <summary>
    /// A download is offered only when nothing local serves, none is running, and either no storage
    /// file exists or its byte count differs from the known size, such as 500 of 1000 bytes. A
    /// storage file of unknown size is not offered.
    /// </summary>
    private void UpdateCanDownload()
    {
        this.UpdateCanPlay();
        if (this.canPlay)
        {
            this.canDownload = false;
            return;
        }

        this.CheckBundle();
        if (this.foundInBundle)
        {
            this.canDownload = false;
            return;
        }

        this.CheckExternal();
        if (this.foundInExternal)
        {
            this.canDownload = false;
            return;
        }

        this.UpdateIsDownloading();
        if (this.isDownloading)
        {
            this.canDownload = false;
            return;
        }

        this.CheckStorage();

        // no existing file:
        if (!this.foundInStorage)
        {
            this.canDownload = true;
            return;
        }

        this.UpdateSize();

        // don't know if existing file is any good:
        if (!this.sizeIsValid)
        {
            this.canDownload = false;
            return;
        }

        this.UpdateDownloaded();

        // if existing file isn't correct size, overwrite it
        this.canDownload = !(this.downloaded == this.size);
    }

    /// <summary>
    /// Error text, like waiting text below, comes only from a known download and is cleared once
    /// the file is playable.
    /// </summary>
    private void UpdateError()
    {
        this.UpdateCanPlay();
        if (this.canPlay)
        {
            this.error = null;
            return;
        }

        this.CheckDownloader();
        if (this.downloadID != -1)
        {
            this.error = AndroidDownloader.Error(this.downloadID);
            return;
        }

        this.error = null;
    }

    private void UpdateWaiting()
    {
        this.UpdateCanPlay();
        if (this.canPlay)
        {
            this.waiting = null;
            return;
        }

        this.CheckDownloader();
        if (this.downloadID != -1)
        {
            this.waiting = AndroidDownloader.Waiting(this.downloadID);
            return;
        }

        this.waiting = null;
    }

    /// <summary>
    /// A bundled or external file counts whatever its size, but a storage file counts only when its
    /// length matches a known size above 1, so a partial download is not chosen by
    /// ExperienceLoader.
    /// </summary>
    public bool ExistsLocally()
    {
        // bundle:
        this.CheckBundle();
        if (this.foundInBundle)
        {
            return true;
        }

        // external:
        this.CheckExternal();
        if (this.foundInExternal)
        {
            return true;
        }

        // storage:
        this.CheckStorage();
        if (!this.foundInStorage)
        {
            return false;
        }
        this.UpdateSize();
        if (!this.sizeIsValid)
        {
            return false;
        }
        return (this.size > 1 && this.size == this.sizeInStorage);
    }

    /// <summary>
    /// Returns at once when already playable, so a playable file is never probed again. The
    /// download ID is dropped once the file becomes playable.
    /// </summary>
    private void UpdateAll()
    {
        if (this.canPlay)
        {
            return;
        }
        if (this.downloadID != -1)
        {
            // new values may be available
            this.downloaderChecked = false;
        }
        this.UpdateCanPlay();
        this.UpdateCanDownload();
        this.UpdateError();
        this.UpdateWaiting();
        this.UpdateIsDownloading();
        this.UpdateSize();
        this.UpdateDownloaded();
        if (this.canPlay)
        {
            this.downloadID = -1;
        }
    }

    private void ClearDeletedDownloads()
    {
        // This function checks to see if you think the file already exists, even though you
        // currently have a failed download operation for that file in the system's Download manager.
        // If so, this function deletes the failed download operation, because no other code in this file
        // would ever try to use that failed download.

        // bundle:
        this.CheckBundle();
        if (this.foundInBundle)
        {
            return;
        }

        // external:
        this.CheckExternal();
        if (this.foundInExternal)
        {
            return;
        }

        // storage:
        this.CheckStorage();
        if (this.foundInStorage)
        {
            return;
        }

        // no local file, tragically, but check if there's a download
        // not sure if this loop is necessary or could be an if statement,
        // so loop to be safe.
        while (true)
        {
            // Repeats while the downloader reports a finished download for a file absent from
            // storage, removing each record and clearing downloaderChecked so CheckDownloader
            // looks the URL up again.
            this.CheckDownloader();
            if (this.downloadID == -1)
            {
                return;
            }

            if (AndroidDownloader.Size(this.downloadID) != AndroidDownloader.Downloaded(this.downloadID))
            {
                return;
            }

            Debug.Log("removing download for missing file " + this.video);
            AndroidDownloader.Remove(this.downloadID);
            this.downloadID = -1;
            this.downloaderChecked = false;
        }
    }
    
    public void Update()
    {
        this.UpdateAll();
    }

    /// <summary>
    /// The storage path is the fallback even when no file exists yet, because StartDownload writes
    /// to path.
    /// </summary>
    private void InitPath()
    {
        this.CheckBundle();
        if (this.foundInBundle)
        {
            this.path = this.pathInBundle;
            return;
        }

        this.CheckExternal();
        if (this.foundInExternal)
        {
            this.path = this.pathInExternal;
            return;
        }
        
        // if no other path found, use the one in storage
        this.CheckStorage();
        this.path = this.pathInStorage;
    }

    public void Init()
    {
        this.InitPath();
        this.ClearDeletedDownloads();
        this.UpdateAll();
    }

    /// <summary>
    /// Does nothing unless a download is known; otherwise removes the record, deletes the file at
    /// path, and makes storage be probed again before UpdateAll.
    /// </summary>
    public void RemoveDownload()
    {
        Debug.Log("Clear download");
        this.CheckDownloader();
        if (this.downloadID == -1) // we don't currently know of a download
        {
            return;
        }
        Debug.Log("Removing existing download");
        AndroidDownloader.Remove(this.downloadID);
        this.downloadID = -1;
        this.downloaderChecked = false;
        File.Delete(this.path);
        this.checkedStorage = false;
        this.UpdateAll();
    }

    /// <summary>
    /// Clears any earlier download first, then asks the downloader to write to the local path as a
    /// file URI; the new ID is used by the next UpdateAll.
    /// </summary>
    public void StartDownload()
    {
        Debug.Log("Start download");
        this.RemoveDownload();
        this.downloadID = AndroidDownloader.Start(this.serverURL, "file://" + this.path);
    }
}
