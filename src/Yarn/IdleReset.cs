/*
 * Pauses the scene's video when the application pauses and, on resume, either plays it again or,
 * with reset enabled and more than 10 seconds away, sends the user back toward home.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

namespace Yarn
{
    public class IdleReset : MonoBehaviour
    {
        [Tooltip("This component also pauses the video on application pause, so the whole component can't be disabled.")]
        public bool enableReset = false;
        private float pauseStart;
        private Player player;
        private float timeBeforeReset = 10;

        public void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                this.pauseStart = Time.realtimeSinceStartup;
                if (this.player != null)
                {
                    this.player.Pause();
                }
            }
            else if (this.enableReset && Time.realtimeSinceStartup > this.pauseStart + timeBeforeReset)
            {
                Reset();
            }
            else if (this.player != null)
            {
                this.player.Play();
            }
        }

        /// <summary>
        /// Falls back to the scene name Island when no home is known, and loads the DRM scene only
        /// when not already at home; in this path the video is not resumed.
        /// </summary>
        private void Reset()
        {
            VideoSeekManager.Reset();
            string home = ExperienceLoader.Home();
            if (home == null)
            {
                home = "Island";
            }
            Scene currentScene = SceneManager.GetActiveScene();
            string currentSceneName = currentScene.name;
            if (currentSceneName != home)
            {
                SceneManager.LoadSceneAsync("DRM");
            }
        }

        /// <summary>
        /// A scene without a VideoSphere leaves player null, and pause handling then skips the
        /// video.
        /// </summary>
        void Awake()
        {
            GameObject go = GameObject.Find("VideoSphere");
            if (go == null)
            {
                return;
            }
            this.player = go.GetComponent<Yarn.Player>();
        }
    }
}
