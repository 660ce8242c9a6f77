using UnityEngine;

/// <summary>
/// The swipe state of a game scene; PlaySoundForRace plays swipeClip on this object's AudioSource.
/// </summary>
public class SwipeLevel : Swipe
{
    public static new SwipeLevel instance;
    public AudioClip swipeClip;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    public void PlaySoundForRace()
    {
        GetComponent<AudioSource>().PlayOneShot(swipeClip);
    }
}
