using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Race key or slot; its letter is in the child named "Alphabet".
/// </summary>
public class AlphabetHolder : MonoBehaviour
{
    /// <summary>
    /// The key a slot's letter came from; -1 while the slot is empty.
    /// </summary>
    public int sourceIndex = -1;

    /// <summary>
    /// isShow shows the letter, and isTaken hides a key while its letter stands in a slot.
    /// </summary>
    public void SetAlphabetText(string text, bool isShow, bool isTaken)
    {
        Transform alphabet = transform.FindChild("Alphabet");
        alphabet.GetComponent<Text>().text = text;
        alphabet.gameObject.SetActive(isShow);
        GetComponent<Image>().enabled = !isTaken;
    }

    public string GetAlphabetText()
    {
        return transform.FindChild("Alphabet").GetComponent<Text>().text;
    }
}
