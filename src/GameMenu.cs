/*
 * Runs a main menu's daily reward system on top of PlayerPrefs. On start it clears the day's
 * targets when the calendar day has changed, shows the stored experience and inventory counts, and
 * plays the intro only on the first start after a quit. Bonus() checks the hour windows for the
 * experience claim, then loads or rolls a target for each inventory entry and for one random task.
 * The claim methods compare progress stored under "TempDaily" keys with those targets, store a
 * claim time that hides the button until the next day, and add 10 experience.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameMenu : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other scripts can reach this menu, for example to read now. A later
	/// GameMenu's Awake replaces it.
	/// </summary>
	public static GameMenu instance;

    /// <summary>
    /// One claim window in local time, checked by GetMissionAvailablity. Hours are compared with
    /// the 0–23 clock hour, and a minute field matters only when the current hour equals that
    /// window's start or end hour.
    /// </summary>
    [System.Serializable]
    public class RangeBonusTime
    {
        public int HourFrom;
        public int HourTo;
        public int MinuteFrom;
        public int MinuteTo;
        public GameObject ClaimButton;

        public string Name = "Default";
    }
    /// <summary>
    /// One daily inventory task, with its PlayerPrefs keys built from Invent_Name. The plain name
    /// holds the owned count, "Daily_" plus the name holds the rolled target, "TempDaily" plus the
    /// name holds the day's progress, and the name plus "Daily" holds the last claim time.
    /// </summary>
    [System.Serializable]
    public class BonusInventory
    {
        public bool isIncrement = false;
        /// <summary>
        /// Today's target; -1 in PlayerPrefs means none has been rolled yet.
        /// </summary>
        public int Value = 0;
        public Text Txt;
        public Text bonusText;
        public GameObject ClaimButton;
        public string Invent_Name = "Default";
        /// <summary>
        /// Bounds for the rolled target. Random.Range on ints excludes the upper bound, so the
        /// defaults give 1 to 199.
        /// </summary>
        public int MinRange = 1;
        public int MaxRange = 200;
        public int Increment = 1;
    }
    public RangeBonusTime[] rangeBonusTime;
    public BonusInventory[] bonusInventory;
    public int minitwoToUnlock = 20;
    public int bonustwoToUnlock = 5;
    public bool isOnMenu = true;

    public GameObject mainBonusPanel;
    public GameObject mainMenuPanel;
    public Animator introPanel;
    public bool isTest;
    public GameObject levelUp;
    public Text randomTxt;
    public Text userLevelTxt;
    public Text userExpTxt;
    public GameObject randomClaimButton;
    public Animator resetOption;
    /// <summary>
    /// Loaded from "UserLevel", which holds total experience; the level shown is this value divided
    /// by 100.
    /// </summary>
    public int userLevel;
    public InputField nameTxt;
    public Text level;
    public Text coins;
    public Text stars;
    public Text exps;
    public GameObject profile;
    
    public GameObject tutorial;

    
	protected void Awake()
	{
        instance = this;
	}
    /// <summary>
    /// Local time stored by NowDate. The claim methods save whatever value it last held.
    /// </summary>
    public DateTime now;
    /// <summary>
    /// Returns true when the day for preName is new: either 24 hours or more have passed since the
    /// stored "&lt;preName&gt;Daily" time, or the calendar date differs. For example, a stored time
    /// of 23:50 yesterday with now at 00:10 gives 0 elapsed days but 1 calendar day. A missing key
    /// is seeded with now minus one day and counts as new.
    /// </summary>
    private bool DailyPrefs(string preName = "")//gets current time and restar mission for a day
    {
        NowDate();
        if (PlayerPrefs.HasKey(preName + "Daily"))
        {
            DateTime previousTime = DateTime.Parse(PlayerPrefs.GetString(preName + "Daily"));
            float tempDays = (now - previousTime).Days; Debug.LogWarning(tempDays);
            if (tempDays >= 1)
            {
                return true;                              
            }
            tempDays = (now.Date - previousTime.Date).Days;
            if (tempDays >= 1)
            {
                Debug.LogWarning(now.Day + " : " + previousTime.Day);
                return true;
            }
        }
        else
        {
            PlayerPrefs.SetString(preName + "Daily", now.AddDays(-1).ToString());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts a new day. It stamps the unprefixed "Daily" key with now, so Start's check stays
    /// false for the rest of the day. It also sets every target, every progress value and the
    /// random task to -1, so GetInventory and RandomBonus roll fresh ones. The "Daily" write sits
    /// inside the loop, so an empty bonusInventory leaves that key unchanged.
    /// </summary>
    private void DoChangeDailyPrefs()//Auto review complete mission if new day is come
    {
        for (int i = 0; i < bonusInventory.Length; i++)
        {
            PlayerPrefs.SetString("Daily", now.ToString());
            PlayerPrefs.SetInt("Daily_" + bonusInventory[i].Invent_Name, -1);
            PlayerPrefs.SetInt("TempDaily" + bonusInventory[i].Invent_Name, -1);
        }
        PlayerPrefs.SetInt("Random", -1);
        PlayerPrefs.SetInt("RandomInfo", -1);
    }
    void Start()
    {
        // With no "Daily" key yet, DailyPrefs seeds it and returns true, so the very first start
        // also resets all daily keys.
        bool isBonus = DailyPrefs();
        if (isBonus) { DoChangeDailyPrefs(); }

        userLevel = PlayerPrefs.GetInt("UserLevel", 0);
        if (userExpTxt != null)
        {
            userExpTxt.text = userLevel.ToString();
            if (userLevelTxt != null)
            {
                // Integer division turns experience into a level: 250 experience shows level 2.
                userLevelTxt.text = (userLevel / 100).ToString();
            }
        }

        foreach (BonusInventory eachBonus in bonusInventory)
        {
            if (eachBonus.Txt != null)
            {
                // Shows the owned count padded to four digits: 37 becomes "0037".
                eachBonus.Txt.text = PlayerPrefs.GetInt(eachBonus.Invent_Name, 0).ToString("0000");
            }            
        }


        // FromStart defaults to 1, and GoogleAds sets it back to 1 on quit. As a result the intro
        // plays once per launch, not on every load of this scene.
        int fromStart = PlayerPrefs.GetInt("FromStart", 1);       
        if (fromStart == 1)
        {
            PlayerPrefs.SetInt("FromStart", 0);
            //Play Intro
            if (introPanel != null)
            {
                StartCoroutine(EnableObject(mainMenuPanel, introPanel.gameObject, 2));
            }
        }
        else
        {
            if (introPanel != null)
            {
                introPanel.gameObject.SetActive(false);
            }
            if (mainMenuPanel != null)
            {
                mainMenuPanel.gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Shows the intro for duration seconds, fires introPanel's "Play" trigger, waits the same time
    /// again, then swaps the panels. With a duration of 2, the menu appears after 4 seconds.
    /// </summary>
    IEnumerator EnableObject(GameObject gmeOn, GameObject gmeOff, float duration)
    {
        yield return new WaitForSeconds(duration);
        introPanel.SetTrigger("Play");
        yield return new WaitForSeconds(duration);
        gmeOff.SetActive(false);
        gmeOn.SetActive(true);
    }

    


    /// <summary>
    /// Escape, which Unity also reports for the Android back button, quits only while isOnMenu is
    /// true.
    /// </summary>
    void Update()
    {
        if (isOnMenu && Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.LogWarning("Quiting .. ");
            Application.Quit();
        }
    }

    /// <summary>
    /// The experience check hides or shows each window's claim button, and its result is only
    /// logged. The two coroutines then refresh the inventory tasks and the random task.
    /// </summary>
    public void Bonus()
    {
        bool hasExp = GetMissionAvailablity("exp",true);
        if (!hasExp)
        {
            Debug.LogWarning("Exp Not At This Hour.");
        }

        StartCoroutine(GetInventory());
        StartCoroutine(RandomBonus());          
    }

    public void NowDate()
    {
        now = System.DateTime.Now;
    }


    /// <summary>
    /// Returns true when now lies in any rangeBonusTime window and the last claim in
    /// "&lt;missionName&gt;TimeLastLoggedIn" is either a day or more old or has an hour outside
    /// that window. A missing key is seeded one day back, so the first check passes. With isExp,
    /// every window's ClaimButton is hidden first and only matching ones are shown again, so each
    /// ClaimButton must be set. An empty rangeBonusTime gives false.
    /// </summary>
    public bool  GetMissionAvailablity(string missionName, bool isExp = false)//bonus avilability depend on depend on start and end time
    {
        bool exists = false;
        NowDate();        
        DateTime bonusActiveTime ;
        if (PlayerPrefs.HasKey(missionName + "TimeLastLoggedIn"))
        {
            bonusActiveTime = DateTime.Parse(PlayerPrefs.GetString(missionName + "TimeLastLoggedIn"));
        }
        else
        {
            PlayerPrefs.SetString(missionName + "TimeLastLoggedIn", now.AddDays(-1).ToString());
            bonusActiveTime = DateTime.Parse(PlayerPrefs.GetString(missionName + "TimeLastLoggedIn"));
        }
        Debug.LogWarning("Now: " + now.ToString() + " Last Loggged In: " + bonusActiveTime.ToString());
        // tempHour and tempMinute are only logged; eligibility uses tempDays and the hour of the
        // last claim.
        float tempHour = (now - bonusActiveTime).Hours;
        float tempMinute = (now - bonusActiveTime).Minutes;
        float tempDays = (now - bonusActiveTime).Days;
        Debug.LogWarning(tempDays +" "+ tempHour + " " + tempMinute);
        if (rangeBonusTime.Length > 0)
        {
            foreach (RangeBonusTime bonusRange in rangeBonusTime)
            {
                if (isExp)
                {
                    bonusRange.ClaimButton.SetActive(false);
                }
                TimeSpan nowTime = now.TimeOfDay;
                // The hour bounds are strict. For a window from 8 to 12, hours 9 to 11 match here,
                // hour 12 goes to the MinuteTo branch, and hour 8 goes to the MinuteFrom branch
                // below.
                if (bonusRange.HourFrom < nowTime.Hours)
                {
                    if (bonusRange.HourTo > nowTime.Hours)
                    {
                        if (tempDays > 0)
                        {
                            exists = true;
                            if (isExp) { bonusRange.ClaimButton.SetActive(true); }
                            Debug.LogWarning("Found From For Match " + bonusRange.Name);
                            Debug.LogWarning(bonusRange.HourFrom + " <-> " + bonusRange.HourTo + " , " + nowTime.Hours);
                        }
                        else
                        {
                            // Same-day case: a claim made within this window's hours blocks it.
                            // For example, with windows 8–12 and 18–22 and a claim at 10 today,
                            // the 18–22 window opens at 19 because 18 > 10.
                            if (bonusRange.HourFrom > bonusActiveTime.Hour || bonusRange.HourTo < bonusActiveTime.Hour)
                            {
                            exists = true;
                            if (isExp) { bonusRange.ClaimButton.SetActive(true); }
                            Debug.LogWarning("Found From For Match " + bonusRange.Name);
                            Debug.LogWarning(bonusRange.HourFrom + " <-> " + bonusRange.HourTo + " , " + nowTime.Hours);
                            }
                        }

                    }
                    else if (bonusRange.HourTo == nowTime.Hours && bonusRange.MinuteTo >= nowTime.Minutes)
                    {
                        if (tempDays > 0)
                        {
                            exists = true;
                            if (isExp) { bonusRange.ClaimButton.SetActive(true); }
                            Debug.LogWarning("Equal To Found For Match " + bonusRange.Name);
                            Debug.LogWarning(bonusRange.HourFrom + " <-> " + bonusRange.HourTo + " , " + nowTime.Hours);
                        }
                        else                        
                        {
                            if (bonusRange.HourFrom > bonusActiveTime.Hour || bonusRange.HourTo < bonusActiveTime.Hour)
                            {
                                exists = true;
                                if (isExp) { bonusRange.ClaimButton.SetActive(true); }
                                Debug.LogWarning("Equal To Found For Match " + bonusRange.Name);
                                Debug.LogWarning(bonusRange.HourFrom + " <-> " + bonusRange.HourTo + " , " + nowTime.Hours);
                            }
                        }
                    }
                }
                else if (bonusRange.HourFrom == nowTime.Hours && bonusRange.MinuteFrom < nowTime.Minutes)//Am
                {
                    if (bonusRange.HourTo > nowTime.Hours)
                    {
                        if (tempDays > 0)
                        {
                            exists = true;
                            if (isExp) { bonusRange.ClaimButton.SetActive(true); }
                            Debug.LogWarning("Found To For Match " + bonusRange.Name);
                            Debug.LogWarning(bonusRange.HourFrom + " <-> " + bonusRange.HourTo + " , " + nowTime.Hours);
                        }
                        else
                        {
                            if (bonusRange.HourFrom > bonusActiveTime.Hour || bonusRange.HourTo < bonusActiveTime.Hour)
                            {
                            exists = true;
                            if (isExp) { bonusRange.ClaimButton.SetActive(true); }
                            Debug.LogWarning("Found To For Match " + bonusRange.Name);
                            Debug.LogWarning(bonusRange.HourFrom + " <-> " + bonusRange.HourTo + " , " + nowTime.Hours);
                            }
                        }

                    }
                    else if (bonusRange.HourTo == nowTime.Hours && bonusRange.MinuteTo >= nowTime.Minutes && (tempDays > 0 || bonusRange.HourFrom > bonusActiveTime.Hour || bonusRange.HourTo < bonusActiveTime.Hour))
                    {
                        exists = true;
                        if (isExp) { bonusRange.ClaimButton.SetActive(true); }
                        Debug.LogWarning("Equal From Found For Match " + bonusRange.Name);
                        Debug.LogWarning(bonusRange.HourFrom + " <-> " + bonusRange.HourTo + " , " + nowTime.Hours);
                    }
                }
            }
        }

        return exists;
    }

    /// <summary>
    /// The work runs after the yield. It shows randomClaimButton only when the "Random" day is new,
    /// meaning no RandomClaimSystem claim has been stored today.
    /// </summary>
    IEnumerator RandomBonus()
    {
        yield return new WaitForSeconds(0);

        bool isBonus = DailyPrefs("Random");
        if (isBonus)
        {
            if (randomClaimButton != null)
            {
                randomClaimButton.SetActive(true);
            }
        }
        else
        {
            if (randomClaimButton != null)
            {
                randomClaimButton.SetActive(false);
            }
        }

        // -1 means no task is stored, either because DoChangeDailyPrefs cleared it or because a
        // claim completed it.
        int index = PlayerPrefs.GetInt("Random", -1);
        int randomInfo = PlayerPrefs.GetInt("RandomInfo", -1);

        if (index == -1)
        {
            index = UnityEngine.Random.Range(0, bonusInventory.Length); 
            if (!bonusInventory[index].isIncrement)
            {
                randomInfo = UnityEngine.Random.Range(bonusInventory[index].MinRange, bonusInventory[index].MaxRange);                
            }
            else
            {
                // Rolls a multiple of Increment above MinRange. With MinRange 10, MaxRange 100 and
                // Increment 10, steps is 9 and Range(0, 9) gives 0 to 8, so the result is 10 to
                // 90.
                int steps = (bonusInventory[index].MaxRange - bonusInventory[index].MinRange) / bonusInventory[index].Increment;
                randomInfo = bonusInventory[index].MinRange + UnityEngine.Random.Range(0, steps) * bonusInventory[index].Increment;
            }
            PlayerPrefs.SetInt("Random", index);
            PlayerPrefs.SetInt("RandomInfo", randomInfo);
        }
        if (randomTxt != null)
        {
            randomTxt.text = "Collect " + randomInfo + " " + bonusInventory[index].Invent_Name;
        }
    }

    /// <summary>
    /// Acts only while Swipe.instance exists and its isOff is true. Once the task entry's
    /// "TempDaily" progress reaches the stored amount, the task is cleared. "RandomDaily" is then
    /// set to now, so RandomBonus hides the button until the next calendar day, and 10 experience
    /// is added.
    /// </summary>
    public void RandomClaimSystem(GameObject button)
    {
        if (Swipe.instance != null && Swipe.instance.isOff)
        {
            int taskIndex = PlayerPrefs.GetInt("Random", 0);
            int target = PlayerPrefs.GetInt("RandomInfo", 0);
            int progress = PlayerPrefs.GetInt("TempDaily" + bonusInventory[taskIndex].Invent_Name, 0);

            Debug.LogWarning(target + " " + progress);
            if (progress >= target)
            {               
                if (button != null) { button.SetActive(false); }                

                PlayerPrefs.SetInt("Random", -1);
                PlayerPrefs.SetInt("RandomInfo", -1);
                PlayerPrefs.SetString("RandomDaily", now.ToString());   

                StartCoroutine(ExpShowPopUp(1));
            }
        }
    }

    IEnumerator PlayBonusPanelAnimation()
    {
        yield return new WaitForSeconds(3);
        mainBonusPanel.gameObject.SetActive(true);
    }



    /// <summary>
    /// For each entry, shows the claim button only when no ClaimBonus time is stored for today. It
    /// also shows the owned count and loads today's target, rolling one if none is stored.
    /// </summary>
    IEnumerator GetInventory()
    {
        yield return new WaitForSeconds(0f);
        bool isBonus = false;
        foreach (BonusInventory bi in bonusInventory)
        {
            isBonus = DailyPrefs(bi.Invent_Name);
            if (bi.ClaimButton != null)
            {
                if (isBonus)
                {
                    bi.ClaimButton.SetActive(true);
                }
                else
                {
                    bi.ClaimButton.SetActive(false);
                }
            }
            bi.Txt.text = PlayerPrefs.GetInt(bi.Invent_Name, 0).ToString("0000");
            bi.Value = PlayerPrefs.GetInt("Daily_" + bi.Invent_Name, -1);
            // A value is rolled and shown only when bonusText is set.
            if (bi.Value == -1)
            {
                Debug.LogWarning("Generating");
                if (bi.bonusText != null)
                {
                    if (!bi.isIncrement)
                    {
                        bi.Value = UnityEngine.Random.Range(bi.MinRange, bi.MaxRange);
                    }
                    else
                    {
                        int steps = (bi.MaxRange - bi.MinRange) / bi.Increment;
                        bi.Value = bi.MinRange + UnityEngine.Random.Range(0, steps) * bi.Increment;
                    }
                    PlayerPrefs.SetInt("Daily_" + bi.Invent_Name, bi.Value);                   
                }
            }
            if (bi.bonusText != null)
            {
                bi.bonusText.text = "Collect " + bi.Value + " " + bi.Invent_Name;
            }
        }
    }
    /// <summary>
    /// Adds 10 experience and stores now as "expTimeLastLoggedIn". GetMissionAvailablity checks
    /// that time against the window hours, so the same window cannot be claimed again that day. The
    /// button's parent needs a child named "Info" with a Text, which turns green.
    /// </summary>
    public void ClaimDailyBonus(GameObject button)
    {
        if (Swipe.instance != null && Swipe.instance.isOff)
        {
            int exp = PlayerPrefs.GetInt("UserLevel", 0);
            exp += 10;
            PlayerPrefs.SetInt("UserLevel", exp);
            if (userExpTxt != null)
            {
                userExpTxt.text = exp.ToString();
                if (userLevelTxt != null)
                {
                    userLevelTxt.text = (exp / 100).ToString();
                }
            }
            PlayerPrefs.SetString("expTimeLastLoggedIn", now.ToString());
            if (button != null){button.SetActive(false);}
            Text info = button.transform.parent.FindChild("Info").GetComponent<Text>();
            info.color = Color.green;
            StartCoroutine(PopUpNotify("You Have Got 10 EXP"));
        }
    }
    /// <summary>
    /// Claims the task at index once its "TempDaily" progress reaches its "Daily_" target. Storing
    /// now under the name plus "Daily" makes DailyPrefs for that entry return false until the next
    /// calendar day, so GetInventory keeps the button hidden.
    /// </summary>
    public void ClaimBonus(int index)
    {
        if (Swipe.instance != null && Swipe.instance.isOff)
        {
            int target = PlayerPrefs.GetInt("Daily_" + bonusInventory[index].Invent_Name, -1);
            int progress = PlayerPrefs.GetInt("TempDaily" + bonusInventory[index].Invent_Name, 0);

            Debug.LogWarning(target + " " + progress);
            if (progress >= target)
            {              
                if (bonusInventory[index].ClaimButton != null) { bonusInventory[index].ClaimButton.SetActive(false); }

                Text info = bonusInventory[index].ClaimButton.transform.parent.FindChild("Info").GetComponent<Text>();
                info.color = Color.green;

                PlayerPrefs.SetString(bonusInventory[index].Invent_Name + "Daily", now.ToString());                
                StartCoroutine(ExpShowPopUp(1));
            }
        }        
    }

    /// <summary>
    /// Adds the experience at once and only delays the message. For example, 95 becomes 105 and the
    /// level text changes from 0 to 1.
    /// </summary>
    private IEnumerator ExpShowPopUp(float duration)
    {
        int exp = PlayerPrefs.GetInt("UserLevel", 0);
        exp += 10;
        PlayerPrefs.SetInt("UserLevel", exp);
        if (userExpTxt != null)
        {
            userExpTxt.text = exp.ToString();
            if (userLevelTxt != null)
            {
                userLevelTxt.text = (exp / 100).ToString();
            }
        }
        yield return new WaitForSeconds(duration);
        StartCoroutine(PopUpNotify("You Have Got 10 Exp"));
    }
    /// <summary>
    /// Hides the popup first, so activating it again restarts its Animator from the default state.
    /// After 2 seconds it sets the child "Text" to str, and after 2 more seconds it fires "Close".
    /// </summary>
    IEnumerator PopUpNotify(string str)
    {
        levelUp.gameObject.SetActive(false);
        yield return new WaitForSeconds(2);
        if (levelUp != null)
        {
            levelUp.gameObject.SetActive(true);
            levelUp.transform.FindChild("Text").GetComponent<Text>().text = str;
            yield return new WaitForSeconds(2);
            levelUp.gameObject.GetComponent<Animator>().SetTrigger("Close");
        }
    }

    public void LoadLevelAccordingToNumber(int levelNumber)
    {
        StartCoroutine(LoadLevelWait(levelNumber));        
    }
    /// <summary>
    /// Loads the scene after 2 seconds. Build index 2 needs at least 2000 "Coins" and index 3 needs
    /// at least 50 "Stars", unless isTest is set; if the check fails, nothing happens. Any other
    /// index loads without a check.
    /// </summary>
    IEnumerator LoadLevelWait(int levelNumber)
    {
        yield return new WaitForSeconds(2);
        if (levelNumber == 2)//Mini
        {
            if (PlayerPrefs.GetInt("Coins", 0) >= 2000 || isTest)
            {
                Application.LoadLevel(levelNumber);
            }
        }
        else if (levelNumber == 3)
        {
            if (PlayerPrefs.GetInt("Stars", 0) >= 50 || isTest)
            {
                Application.LoadLevel(levelNumber);
            }
        }
        else
        {
            Application.LoadLevel(levelNumber);
        }
    }
}
