// Request size of a URL

using System;
using System.Net;

using UnityEngine;

public delegate void SizeHandler(long size);

/// <summary>
/// Asks a server for a URL's content length with a HEAD request and reports it once through the
/// handler, or -1 on any failure.
/// </summary>
public class SizeRequest
{
    /// <summary>
    /// Set by Start before the request begins, so HandleComplete, which runs later from the
    /// response callback, can reach it; a null handler drops the result silently.
    /// </summary>
    SizeHandler sizeHandler;

    void HandleComplete(IAsyncResult result)
    {
        try {
            // Start passes the request itself as the async state, so this cast recovers it to
            // finish the call.
            var req = (WebRequest) result.AsyncState;
            using (HttpWebResponse response = (HttpWebResponse) req.EndGetResponse(result)) {
                if (response.StatusCode != HttpStatusCode.OK) {
                    if (sizeHandler != null) {
                        sizeHandler(-1);
                    }
                    return;
                }
                // A missing length comes back as -1 and zero is treated the same way, so only a
                // positive length is reported; a response with length 0 gives the handler -1.
                if (response.ContentLength < 1) {
                    if (sizeHandler != null) {
                        sizeHandler(-1);
                    }
                    return;
                }
                if (sizeHandler != null) {
                    sizeHandler(response.ContentLength);
                }
            }
        } catch (Exception) {
            // EndGetResponse throws on network errors and error status codes, so those cases end
            // here with -1.
            if (sizeHandler != null) {
                sizeHandler(-1);
            }
        }
    }
    
    /// <summary>
    /// If creating or starting the request throws, the error is logged and the handler gets -1.
    /// </summary>
    public void Start(string url, SizeHandler sizeHandlerArg)
    {
        sizeHandler = sizeHandlerArg;
        url = HTTPSGate.Filter(url);
        try {
            WebRequest req = WebRequest.Create(url);
            // HEAD returns headers only, so the length is learned without downloading the body.
            req.Method = "HEAD";
            // Returns at once; HandleComplete runs later, possibly on another thread.
            req.BeginGetResponse(new AsyncCallback(HandleComplete), req);
        } catch (Exception e) {
            Debug.Log("SizeRequest.Start: Error: " + e);
            if (sizeHandler != null) {
                sizeHandler(-1);
            }
        }
    }
}
