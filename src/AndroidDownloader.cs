using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DownloadRecord {
	public long id;
	public string serverURL;
	public long size;
	public long downloaded;
	public string error;
	public bool isDownloading;
	public string waiting;
}

[System.Serializable]
public class DownloadRecords {
	public List<DownloadRecord> records;
}

public class AndroidDownloader
{
	/// <summary>
	/// Frame number before which Refresh reuses the cached list. Setting it to 0 forces the next
	/// read to fetch again from the native helper.
	/// </summary>
	static int nextCall = 0;
	static AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	static AndroidJavaObject context = player.GetStatic<AndroidJavaObject>("currentActivity");
	static AndroidJavaObject helper = new AndroidJavaObject("io.skn.downloadhelper.DownloadHelper", context);
	static Dictionary<long,DownloadRecord> index = new Dictionary<long, DownloadRecord>();

	private static List<DownloadRecord> list;

	public AndroidDownloader()
	{
	}
	
	// periodically re-fetch record list if needed
	private static void Refresh() {
		if (Time.frameCount < nextCall) return; // use the cache
		// Values can trail the native state by up to 20 frames. For example, a fetch at frame 100
		// is reused until frame 120.
		nextCall = Time.frameCount + 20;	// try not to call too often
		string json = helper.Call<string>("json");
		list = JsonUtility.FromJson<DownloadRecords>(json).records;
		// The index is rebuilt from scratch so records dropped natively stop matching. If two
		// records share an id, the later one wins.
		index.Clear ();
		for (int i=0; i<list.Count; i++) {
			index [list [i].id] = list [i];
		}
	}
	
	// Return the record ID matching the given URL in the FETCHES table
	public static long ID(string serverURL) {
		Refresh ();
		foreach (DownloadRecord record in list) {
			if (record.serverURL == serverURL) return record.id;
		}
		// -1 means no record. Size and Downloaded return it too, so check for it before using the
		// result as a byte count.
		return -1;
	}

	// Return the total size of the file refered to by download record `id`
	public static long Size(long id) {
		Refresh ();
		DownloadRecord record;
		if (index.TryGetValue (id, out record)) {
			return record.size;
		}
		return -1;
	}
	
	// Return the currently downloaded size of `id`
	public static long Downloaded(long id) {
		Refresh ();
		DownloadRecord record;
		if (index.TryGetValue (id, out record)) {
			return record.downloaded;
		}
		return -1;
	}
	
	// Return any error code stored in the FETCHES table for `id`
	public static string Error(long id) {
		Refresh ();
		DownloadRecord record;
		if (index.TryGetValue (id, out record)) {
			// An empty string means no error. A non-empty error is logged on every call.
			if (record.error.Length < 1) return null;
			Quiet.Log (record.serverURL, "Error while downloading:" + record.error);
			return record.error;
		}
		return null;
	}
	
	// Return any waiting state stored in the FETCHES table for `id`
	public static string Waiting(long id) {
		Refresh ();
		DownloadRecord record;
		if (index.TryGetValue (id, out record)) {
			if (record.waiting.Length < 1) return null;
			return record.waiting;
		}
		return null;
	}

	// Return whether `id` is currently downloading
	// NB it might not be making progress. Check size >= downloaded
	public static bool IsDownloading(long id) {
		Refresh ();
		DownloadRecord record;
		if (index.TryGetValue (id, out record)) {
			return record.isDownloading;
		}
		return false;
	}
	
	// Signal the native downloader to fetch `src` to relative path `dst`
	public static long Start(string src, string dst) {
		// Force a fresh fetch so the new download shows up on the next read.
		nextCall = 0;
		return helper.Call<long>("start", src, dst);
	}
	
	// Remove a downloaded file permanently. Needed because 
	// FileManager reports error if you just use File.Delete
	public static void Remove(long id) {
		nextCall = 0;
		helper.Call("remove", id);
	}

	// Stop and remove all downloads
	public static void Clear() {
		// Remove never calls Refresh, so the list being looped over is not replaced mid-iteration.
		Refresh ();
		nextCall = 0;
		foreach (DownloadRecord record in list) {
			Remove (record.id);
		}
	}

};
