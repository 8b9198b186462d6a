using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the engine stand-in as the example does.
/// </summary>
static class Run
{
    public const float Frame = 1 / 60f;

    /// <summary>
    /// Loads a scene (dropping the old one's objects) and runs its first frame.
    /// </summary>
    public static void Load(string scene)
    {
        SceneManager.LoadSceneAsync(scene);
        Engine.Frame(Frame);
    }

    public static void Seconds(float seconds)
    {
        for (float t = 0; t < seconds; t += Frame)
        {
            Engine.Frame(Frame);
        }
    }
}
