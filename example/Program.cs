// The start: does Unity's part. It registers the four scenes with the engine stand-in, builds
// scene 0, runs the frames on simulated time and takes a player's commands, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>60 frames a second, as Unity's; a press lasts a tenth of a second.</summary>
    public const float Step = 1f / 60, Press = 0.1f;

    public static void Main()
    {
        Run(Console.In);
    }

    public static void Run(TextReader input)
    {
        Boot(0);
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null) Command(line);
        if (!Engine.quit) Application.Quit();
    }

    /// <summary>A launch that starts in the given scene.</summary>
    public static void Boot(int scene)
    {
        Engine.scenes.Clear();
        Engine.scenes.AddRange(new Action[] { Scenes.Menu, Scenes.Race, Scenes.Guess, Scenes.Bonus });
        Engine.Start(scene);
        Engine.Frame(Step);
    }

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "click":
                    Button button = Find(w[1], true).GetComponent<Button>() ?? throw new ArgumentException(w[1] + " is no button");
                    button.onClick.Invoke();
                    Pass(Press);
                    break;
                case "swipe":
                    SwipeOver(Find(w[1], true));
                    break;
                case "key":
                    Engine.keys.Add(Enum.Parse<KeyCode>(w[1]));
                    Pass(Press);
                    break;
                case "wait":
                    Pass(float.Parse(w[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "inspect":
                    foreach (Component c in Find(w[1], false).GetComponents<Component>().Where(c => !(c is Transform)))
                        foreach (FieldInfo f in c.GetType().GetFields().Where(f => !f.IsDefined(typeof(HideInInspector))))
                            Console.WriteLine(c.GetType().Name + "." + f.Name + " = " + Format(f.GetValue(c)));
                    break;
                case "set":
                    Set(Find(w[1], false), w[2], string.Join(" ", w.Skip(3)));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot do that: " + e.Message);
        }
    }

    /// <summary>Runs the frames of that many simulated seconds.</summary>
    static void Pass(float seconds)
    {
        for (int n = (int)Math.Round(seconds / Step); n > 0 && !Engine.quit; n--)
            Engine.Frame(Step);
    }

    /// <summary>NAME, or NAME#k for the k-th of the objects so named, from 0.</summary>
    static GameObject Find(string name, bool activeOnly)
    {
        string[] p = name.Split('#');
        int k = p.Length > 1 ? int.Parse(p[1]) : 0;
        return Engine.objects.Where(g => g.name == p[0] && (!activeOnly || g.activeInHierarchy)).ElementAtOrDefault(k)
            ?? throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object named " + name);
    }

    /// <summary>Pointer down, enter, exit and pointer up, as one swipe over the object.</summary>
    static void SwipeOver(GameObject g)
    {
        Engine.pointerDown = true;
        Engine.Frame(Step);
        Trigger(g, EventTriggerType.PointerEnter);
        Engine.Frame(Step);
        Trigger(g, EventTriggerType.PointerExit);
        Engine.pointerUp = true;
        Engine.Frame(Step);
    }

    static void Trigger(GameObject g, EventTriggerType type)
    {
        foreach (EventTrigger t in g.GetComponents<EventTrigger>())
            foreach (EventTrigger.Entry e in t.triggers.Where(e => e.eventID == type).ToList())
                e.callback.Invoke(new BaseEventData());
    }

    /// <summary>Each active object's text, and the colour of each shown image that is not white.</summary>
    static void Show()
    {
        foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            string name = (g.transform.parent != null ? g.transform.parent.name + "/" : "") + g.name;
            Text t = g.GetComponent<Text>();
            Image i = g.GetComponent<Image>();
            if (t != null && t.enabled && t.text != "") Console.WriteLine(name + ": " + t.text);
            if (i != null && i.enabled && !i.color.Equals(Color.white)) Console.WriteLine(name + ": " + i.color);
        }
    }

    static string Format(object v)
    {
        if (v == null) return "None";
        if (v is Object o) return o.name;
        if (v is System.Collections.IList l) return "[" + string.Join(", ", l.Cast<object>().Select(Format)) + "]";
        if (Attribute.IsDefined(v.GetType(), typeof(SerializableAttribute)) && v.GetType().IsClass && !(v is string))
            return "{" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + ": " + Format(f.GetValue(v)))) + "}";
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    /// <summary>Sets a public field of one of the object's components, as the inspector does.</summary>
    static void Set(GameObject g, string field, string value)
    {
        foreach (Component c in g.GetComponents<Component>())
        {
            FieldInfo f = c.GetType().GetField(field);
            if (f == null) continue;
            f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
            Console.WriteLine(c.GetType().Name + "." + field + " = " + Format(f.GetValue(c)));
            return;
        }
        throw new ArgumentException(g.name + " has no field " + field);
    }
}
