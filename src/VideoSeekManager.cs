/*
 * Resumes a scene's video from the position saved in VideoSeekStore and keeps that position
 * current while playing. When the player is ready, LoadHandler seeks and turns on per-frame saving
 * in Update. At the end the video either loops, or the store entry is zeroed and a ChangeScene
 * component switches scenes. Reset stops saving on the most recently awakened instance and clears
 * the store.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Yarn.Player))]
public class VideoSeekManager : MonoBehaviour
{
    // Scene to switch to when video ends. Warning: reduces
    // immersion. Leave blank to loop.
    [Tooltip("Scene to switch to when video ends. Warning: reduces immersion. Leave blank to loop.")]
    public string nextScene;
    string scene;
    Yarn.Player player;
    /// <summary>
    /// Set in Awake, so it refers to the last manager awakened; Reset needs one to exist.
    /// </summary>
    static VideoSeekManager instance;
    bool updateStore;

    void LoadHandler()
    {
        float position = VideoSeekStore.Get(scene);
        // Positions above 1000 are lowered by 1000, so 1012.5 seeks to 12.5; a stored 0 skips the
        // seek.
        if (position > 1000) {
            position -= 1000;
        }
        if (position != 0) {
            player.Seek(position);
        }
        updateStore = true;
        player.Play();
    }

    void EndHandler()
    {
        if (string.IsNullOrEmpty(nextScene) || nextScene == scene) {
            // loop
            player.Rewind();
            player.Play();
            return;
        }
        var cs = GetComponent<ChangeScene>();
        if (cs == null) {
            Debug.LogError("Changing scene when video ends requires a ChangeScene component");
            return;
        }
        // Saving stops before the entry is zeroed; otherwise Update could write the final position
        // back.
        instance.updateStore = false;
        VideoSeekStore.Set(scene, 0);
        cs.SelectScene(nextScene);
    }

    void Awake()
    {
        instance = this;
        player = GetComponent<Yarn.Player>();
    }

    void Start()
    {
        scene = SceneManager.GetActiveScene().name;
        player.OnEnd.AddListener(new UnityEngine.Events.UnityAction(EndHandler));
        player.OnReady.AddListener(new UnityEngine.Events.UnityAction(LoadHandler));
        // EndHandler does its own rewind-and-play looping, so the player's built-in looping is
        // switched off.
        if (player.Looping()) {
            Debug.Log("Disabling loop setting so VideoSeekManager will work");
            player.DisableLooping();
        }      
    }

    void Update()
    {
        if (updateStore) {
            VideoSeekStore.Set(scene, player.Position());
        }
    }

    public static void Reset()
    {
        instance.updateStore = false;
        VideoSeekStore.Reset();
    }
}
