using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the engine stand-in and the example's scenes as the example's start does.
/// </summary>
static class Run
{
    public const float Frame = 1 / 60f;

    /// <summary>
    /// Stands for a new install and launch: empty storage, and the scripts' static state gone.
    /// </summary>
    public static string Launch(string server)
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("vr-data").FullName;
        Scenes.server = server;
        Scenes.externals.Clear();
        Scenes.demo = false;
        foreach (string field in new[] { "experience", "files", "fileList", "areas" })
        {
            typeof(ExperienceLoader).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        ((Stack<string>)typeof(History).GetField("history", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        VideoSeekStore.Reset();
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Loads a scene (dropping the old one's objects) and runs its first frame; setup runs once the
    /// scene's objects are built, before their Start.
    /// </summary>
    public static void Load(string scene, Action<Scene> setup = null)
    {
        Scenes.Register();
        SceneManager.sceneLoaded += setup;
        SceneManager.LoadSceneAsync(scene);
        Engine.Frame(Frame);
        SceneManager.sceneLoaded -= setup;
    }

    /// <summary>
    /// A new folder holding the named files, for an external folder or the bundle.
    /// </summary>
    public static string Folder(params string[] names)
    {
        string dir = Directory.CreateTempSubdirectory("vr-videos").FullName;
        foreach (string name in names)
        {
            File.WriteAllBytes(Path.Combine(dir, name), new byte[1000]);
        }
        return dir;
    }

    /// <summary>
    /// What Debug.Log printed while the action ran.
    /// </summary>
    public static string Log(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }

    public static void Seconds(float seconds)
    {
        for (float t = 0; t < seconds; t += Frame)
        {
            Engine.Frame(Frame);
        }
    }

    /// <summary>
    /// Runs frames in real time until the condition holds, for background downloads.
    /// </summary>
    public static void Until(Func<bool> condition, float seconds = 20)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Engine.Frame(Frame);
            Thread.Sleep(5);
        }
    }

    public static T Get<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }
}
