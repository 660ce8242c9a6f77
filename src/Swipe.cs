using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the state of one pointer swipe: isOn while the pointer is held, isOff when no swipe is
/// going on, so the UI buttons act only then, and isEnter once a button was entered during it. On
/// release currentButton, if any, gets its colour colorSet back and the flags return to rest.
/// </summary>
public class Swipe : MonoBehaviour
{
    public static Swipe instance;
    public bool isOn = false;
    public bool isOff = true;
    public bool isEnter = false;
    public Color color = Color.green;
    public Color colorSet = Color.white;
    public RectTransform currentButton;

    protected virtual void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isOn = true;
            isOff = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (currentButton != null)
            {
                currentButton.GetComponent<Image>().color = colorSet;
                currentButton = null;
            }
            isOn = false;
            isEnter = false;
            isOff = true;
        }
    }
}
