// The start: loads the first scene and runs the frames, turning typed commands into what a viewer
// does (gazes and selects are the messages that the headset SDK would send).
//   dotnet run --project example -- [SCENE] [--server URL] [--data DIR] [--external DIR] [--demo]
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    private const float Frame = 1 / 60f;

    public static void Main(string[] args)
    {
        string scene = "DRM";
        string data = "data";
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--server": Scenes.server = args[++i]; break;
                case "--data": data = args[++i]; break;
                case "--external": Scenes.externals.Add(args[++i]); break;
                case "--demo": Scenes.demo = true; break;
                default: scene = args[i]; break;
            }
        }
        Application.persistentDataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Register();
        SceneManager.LoadSceneAsync(scene);
        Wait(Frame);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("can't do \"" + line + "\": " + e.Message);
            }
        }
    }

    /// <summary>
    /// Runs frames in real time, about 60 a second, so that downloads move on meanwhile.
    /// </summary>
    private static void Wait(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        int frames = Math.Max(1, (int)Math.Round(seconds / Frame));
        for (int i = 1; i <= frames; i++)
        {
            Engine.Frame(Frame);
            int ahead = (int)(i * Frame * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0)
            {
                Thread.Sleep(ahead);
            }
        }
    }

    private static void Command(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "send": Find(words[1]).SendMessage(words[2], words.Length > 3 ? Value(words[3]) : null); break;
            case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "show": Show(words[1]); break;
            default: Console.WriteLine("commands: wait SECONDS, send PATH METHOD [ARG], key KEY, pause, resume, show PATH"); break;
        }
    }

    private static GameObject Find(string path)
    {
        GameObject found = GameObject.Find(path);
        if (found == null)
        {
            throw new ArgumentException("no object at " + path);
        }
        return found;
    }

    private static object Value(string word)
    {
        bool b;
        float f;
        if (bool.TryParse(word, out b))
        {
            return b;
        }
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        return word;
    }

    /// <summary>
    /// Whether the object is active, and what each of its components that shows something shows.
    /// </summary>
    private static void Show(string path)
    {
        GameObject found = Find(path);
        Console.WriteLine(path + ": " + (found.activeInHierarchy ? "active" : "inactive"));
        foreach (Component c in found.GetComponents())
        {
            if (c.GetType().GetMethod("ToString").DeclaringType != typeof(UnityEngine.Object))
            {
                Console.WriteLine("  " + c);
            }
        }
    }
}
