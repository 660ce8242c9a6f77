using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A word button of the Guess game; the word is shown in its child Text.
/// </summary>
public class WordHolder : MonoBehaviour
{
    public void SetWordText(string text)
    {
        transform.FindChild("Text").GetComponent<Text>().text = text;
    }

    public string GetWordText()
    {
        return transform.FindChild("Text").GetComponent<Text>().text;
    }
}
