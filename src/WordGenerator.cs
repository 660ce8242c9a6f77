using UnityEngine;

/// <summary>
/// Loads the Race's word list from Resources, one word a line.
/// </summary>
public class WordGenerator : MonoBehaviour
{
    public static WordGenerator instance;

    protected void Awake()
    {
        instance = this;
    }

    public string[] GetTextFromResources(string fileName)
    {
        TextAsset t1 = Resources.Load<TextAsset>(fileName);
        // Lines are split on CRLF only, as GameController_Guess reads the same file.
        return System.Text.RegularExpressions.Regex.Split(t1.text, "\r\n");
    }
}
