// Stand-in for the text-to-speech plug-in (not its code): speak prints what it would say.
using System;

public static class EtceteraAndroid
{
    public static void initTTS()
    {
    }

    public static void speak(string text)
    {
        Console.WriteLine("[speak] " + text);
    }
}
