using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start as a player would: a launch, then typed commands.</summary>
static class Play
{
    public static StringWriter Out;

    /// <summary>A first launch in the given scene, on a new PlayerPrefs file that setup may fill.</summary>
    public static void Boot(int scene, Action setup = null)
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        setup?.Invoke();
        Relaunch(scene);
    }

    /// <summary>A later launch: the PlayerPrefs are read again from their file.</summary>
    public static void Relaunch(int scene)
    {
        PlayerPrefs.path = PlayerPrefs.path;
        Capture();
        Program.Boot(scene);
    }

    public static void Capture()
    {
        Out = new StringWriter();
        Console.SetOut(Out);
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Command(c);
    }

    public static T Get<T>()
    {
        return Engine.objects.SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
    }

    public static GameObject Obj(string name)
    {
        return Engine.objects.First(g => g.name == name);
    }

    public static bool Active(string name)
    {
        return Engine.objects.Any(g => g.name == name && g.activeInHierarchy);
    }

    public static string Text(string name)
    {
        return Obj(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>The text of the scene's levelUp popup.</summary>
    public static string Popup()
    {
        return Obj("LevelUp").transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text;
    }
}
