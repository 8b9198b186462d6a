// Stand-in for the video plug-in's MediaPlayerCtrl. It decodes nothing: a file that exists is
// ready, and it "plays" for `length` seconds, moving its position with the frame time.
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public delegate void VideoEnd();
    public delegate void VideoReady();

    public string m_strFileName;
    public bool m_bLoop = false;
    public VideoEnd OnEnd;
    public VideoReady OnReady;

    [Tooltip("Seconds that each file plays for, as nothing is decoded")]
    public float length = 10;

    private string loaded;
    private bool ready = false;
    private bool playing = false;
    private float position = 0;

    public int GetSeekPosition()
    {
        return (int)(this.position * 1000);
    }

    public void SeekTo(int milliseconds)
    {
        this.position = milliseconds / 1000f;
    }

    public void Play()
    {
        this.playing = true;
    }

    public void Pause()
    {
        this.playing = false;
    }

    void Update()
    {
        if (this.m_strFileName != this.loaded)
        {
            this.loaded = this.m_strFileName;
            this.ready = false;
            this.playing = false;
            this.position = 0;
            string file = this.loaded.Replace("file://", "");
            if (!File.Exists(file))
            {
                Debug.Log("MediaPlayerCtrl: can't open " + file);
                return;
            }
            this.ready = true;
            if (this.OnReady != null)
            {
                this.OnReady();
            }
            return;
        }
        if (!this.ready || !this.playing)
        {
            return;
        }
        this.position += Time.deltaTime;
        if (this.position < this.length)
        {
            return;
        }
        if (this.m_bLoop)
        {
            this.position = 0;
            return;
        }
        this.position = this.length;
        this.playing = false;
        if (this.OnEnd != null)
        {
            this.OnEnd();
        }
    }

    public override string ToString()
    {
        return "MediaPlayerCtrl: " + (this.loaded ?? "no file") + " at " + this.GetSeekPosition() + " ms, " + (this.playing ? "playing" : "stopped");
    }
}
