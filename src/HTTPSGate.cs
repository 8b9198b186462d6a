/*
 * Rewrites URLs that begin with https to use http; other URLs are returned unchanged.
 */
using UnityEngine;

public class HTTPSGate
{
    public static string Filter(string url)
    {
        if (url.StartsWith("https"))
        {
            Debug.Log("converting unsupported HTTPS URL to HTTP");
            url = url.Replace("https://", "http://");
        }
        return url;
    }
}
