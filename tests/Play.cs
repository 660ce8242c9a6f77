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

    /// <summary>A launch in the given scene, on a new PlayerPrefs file unless keepPrefs.</summary>
    public static void Boot(int scene, bool keepPrefs = false)
    {
        Capture();
        PlayerPrefs.path = keepPrefs ? PlayerPrefs.path : Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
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
        return Engine.objects.SelectMany(g => g.GetComponents<T>()).First();
    }

    public static GameObject Obj(string name)
    {
        return Engine.objects.First(g => g.name == name);
    }
}
