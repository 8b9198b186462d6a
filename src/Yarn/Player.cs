/*
 * Wraps the attached MediaPlayerCtrl behind a small API and re-raises its end and ready callbacks
 * as UnityEvents that can be wired in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Yarn {
    [RequireComponent(typeof(MediaPlayerCtrl))]
    public class Player : MonoBehaviour {
        private MediaPlayerCtrl player;

        public UnityEvent OnEnd = new UnityEvent();
        public UnityEvent OnReady = new UnityEvent();

        /// <summary>
        /// Subscribing here hooks both callbacks once per component, and each handler just forwards
        /// to its UnityEvent.
        /// </summary>
        void Awake()
        {
            this.player = GetComponent<MediaPlayerCtrl> ();
            this.player.OnEnd += this.EndHandler;
            this.player.OnReady += this.ReadyHandler;
        }

        // path is a local file; it is prefixed with "file://" automatically
        public void Load(string path)
        {
            this.player.m_strFileName = "file://" + path;
        }

        public float Position()
        {
            return this.player.GetSeekPosition ();
        }

        /// <summary>
        /// The position is truncated toward zero, so 12.9 seeks to 12.
        /// </summary>
        public void Seek(float position)
        {
            this.player.SeekTo((int)position);
        }

        public void Rewind()
        {
            this.player.SeekTo(0);
        }

        public void Play()
        {
            this.player.Play ();
        }

        public void Pause()
        {
            this.player.Pause ();
        }

        /// <summary>
        /// Looping can be read and switched off here, but not switched back on.
        /// </summary>
        public bool Looping() {
            return this.player.m_bLoop;
        }

        public void DisableLooping() {
            this.player.m_bLoop = false;
        }

        private void EndHandler() {
            this.OnEnd.Invoke ();
        }

        private void ReadyHandler() {
            this.OnReady.Invoke ();
        }
    }
}
