/*
 * Inspector tool for reading, setting and wiping PlayerPrefs. Its boolean fields act as one-shot
 * buttons: each is handled on the next Update and set back to false.
 */
using UnityEngine;
using System;

/*This is a script to check all playerprefs key values at one time.*/

public class PlayerPrefsWatch : MonoBehaviour
{
	[System.Serializable]
	public class PlayerPrefsClass
	{
		public enum Type
		{
			IntType,
			FloatType,
			StringType,
		}
		public Type type = Type.IntType;
		public string key = "Default";
		public string value = "0";
	}

	public PlayerPrefsClass[] player;
	public bool isReset = false;
	public bool isCheck = false;

	public int value = 0;
	/// <summary>
	/// isSet writes value as an int under keyName. With isDaily set, it also stores
	/// GameMenu.instance.now as the "Daily" time, which needs a GameMenu in the scene.
	/// </summary>
	public bool isSet = false;
	public bool isDaily = false;
	public string keyName = "Default";

    void Update()
    {
        if (isSet)
        {
            isSet = false;
            PlayerPrefs.SetInt(keyName, value);
            if (isDaily)
            {
                isDaily = false;
                PlayerPrefs.SetString("Daily", GameMenu.instance.now.ToString());
            }
        }
        // Copies each listed key's value into its value string, read as the chosen type; keys that
        // do not exist keep their old text.
        if (isCheck)
        {
            isCheck = false;
            foreach (PlayerPrefsClass p in player)
            {
                if (PlayerPrefs.HasKey(p.key))
                {
                    if (p.type == PlayerPrefsClass.Type.IntType)
                    {
                        p.value = PlayerPrefs.GetInt(p.key, 0).ToString();
                    }
                    else if (p.type == PlayerPrefsClass.Type.FloatType)
                    {
                        p.value = PlayerPrefs.GetFloat(p.key, 0).ToString();
                    }

                    else if (p.type == PlayerPrefsClass.Type.StringType)
                    {
                        p.value = PlayerPrefs.GetString(p.key, "0");
                    }
                }                
            }
            // isReset is acted on only inside a check, after the copies, so the values just read
            // stay visible after every key is deleted.
            if (isReset)
            {
                PlayerPrefs.DeleteAll();
                isReset = false;
                Debug.LogWarning("All Key Reset");
            }
        }
    }    

    
}
