// The four scenes in build order, built as objects in code as the scene files would hold them:
// every object, component and field the scripts read, and each button's OnClick as the inspector
// would wire it. Art and sounds are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each builder creates one scene's objects, and Engine.Start or a pending LoadLevel runs it.
/// AddComponent calls Awake at once, so a component's Awake runs before the fields set after it
/// here. Start waits for the next frame and sees them all.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        GameObject root = Obj("Canvas");
        GameMenu menu = Obj("GameMenu").AddComponent<GameMenu>();
        menu.introPanel = Obj("Intro", root).AddComponent<Animator>();
        // MainMenu and BonusPanel start inactive. The click command finds only objects that are
        // active in the hierarchy, so their buttons can be clicked only after something shows the
        // panel.
        menu.mainMenuPanel = Obj("MainMenu", root, false);
        menu.mainBonusPanel = Obj("BonusPanel", root, false);
        menu.levelUp = Popup(root);
        menu.userLevelTxt = Label("Level", root);
        menu.userExpTxt = Label("Exp", root);
        for (int i = 1; i <= 3; i++)
        {
            // Each pass gets its own copy because every closure shares the for variable. Without
            // the copy, each Play button would call LoadLevelAccordingToNumber(4).
            int level = i;
            Btn("Play" + i, menu.mainMenuPanel, () => menu.LoadLevelAccordingToNumber(level));
        }
        // The panel is shown before menu.Bonus runs, so its children count as active during that
        // call.
        Btn("Bonus", menu.mainMenuPanel, () => { menu.mainBonusPanel.SetActive(true); menu.Bonus(); });
        // MinuteFrom is exclusive in GetMissionAvailablity, so -1 lets a range begin at minute 0.
        menu.rangeBonusTime = new[] { Range(menu, "Morning", 0, 7), Range(menu, "Day", 8, 15), Range(menu, "Evening", 16, 23) };
        // Each entry's index argument must equal its position in this array, because its Claim
        // button calls ClaimBonus with that index: Coins is 0 and Stars is 1.
        menu.bonusInventory = new[]
        {
            Inventory(menu, 0, root, "Coins", true, 50, 500, 50),
            Inventory(menu, 1, root, "Stars", false, 1, 10, 1),
        };
        GameObject random = Obj("Random", menu.mainBonusPanel);
        Label("Info", random, "Random task");
        menu.randomTxt = Label("RandomTask", random);
        menu.randomClaimButton = Btn("ClaimRandom", random, null);
        menu.randomClaimButton.GetComponent<Button>().onClick.AddListener(() => menu.RandomClaimSystem(menu.randomClaimButton));
        Obj("Swipe").AddComponent<Swipe>();
        Obj("Ads").AddComponent<GoogleAds>();
        PlayerPrefsWatch watch = Obj("PlayerPrefsWatch").AddComponent<PlayerPrefsWatch>();
        watch.player = new[] { Pref("Coins"), Pref("Stars"), Pref("UserLevel"), Pref("Daily", PlayerPrefsWatch.PlayerPrefsClass.Type.StringType) };
        GameObject mascot = Obj("Mascot", root);
        mascot.AddComponent<Animator>();
        mascot.AddComponent<RandomAnimationPlay>();
    }

    public static void Race()
    {
        GameController_Race c = Obj("GameController").AddComponent<GameController_Race>();
        GameObject root = Common(c, c.SetStartGame, c.PlayAgain, c.ListenToVoice, c.Exit);
        Btn("Skip", root, c.SetSkip);
        Obj("WordGenerator").AddComponent<WordGenerator>();
        GameObject keyboard = Obj("Keyboard", root);
        // There are sixteen keys, each under its own KeyHolder, which carries the Animator. The
        // AlphabetHolder sits on the Key object, with the Alphabet label as its child.
        c.alphabets = new AlphabetHolder[16];
        for (int i = 0; i < c.alphabets.Length; i++)
        {
            GameObject holder = Obj("KeyHolder" + i, keyboard);
            holder.AddComponent<Animator>();
            c.alphabets[i] = Holder("Key" + i, holder).AddComponent<AlphabetHolder>();
        }
        c.outputParent = (RectTransform)Obj("Slots", root).transform;
        // This template is kept inactive, so Show and click skip it. Instantiate copies
        // activeSelf, so its copies also start inactive until something sets them active.
        c.placeButton = Holder("Slot", root);
        c.placeButton.SetActive(false);
        // defaultUserColor is read after AddComponent ran Awake on the controller, so it holds the
        // field's initial value or whatever Awake assigned.
        c.placeButton.GetComponent<Image>().color = c.defaultUserColor;
        c.placeButton.AddComponent<AlphabetHolder>();
    }

    public static void Guess()
    {
        GameController_Guess c = Obj("GameController").AddComponent<GameController_Guess>();
        GameObject root = Common(c, c.SetStartGame, c.PlayAgain, c.ListenToVoice, c.Exit);
        Btn("Skip", root, c.SetSkip);
        // These are four word buttons. WordHolder sits on Word i and looks up its child named
        // Text, which Label creates empty.
        c.words = new WordHolder[4];
        for (int i = 0; i < c.words.Length; i++)
        {
            GameObject holder = Obj("WordHolder" + i, root);
            holder.AddComponent<Animator>();
            GameObject word = Obj("Word" + i, holder);
            word.AddComponent<Image>();
            Label("Text", word);
            c.words[i] = word.AddComponent<WordHolder>();
        }
    }

    public static void Bonus()
    {
        GameController_Bonus c = Obj("GameController").AddComponent<GameController_Bonus>();
        GameObject root = Common(c, c.SetStartGame, c.PlayAgain, c.ListenToVoice, c.Exit);
        Btn("Replay", root, c.Replay);
        Btn("Menu", root, () => c.LoadLevelAccordingToNumber(0));
        GameObject grid = Obj("Grid", root);
        c.gridButtons = new GameObject[9];
        // Cells count from 1, so Cell5 reports 5 to the controller and is stored at
        // gridButtons[4]. A swipe over Cell5 fires its PointerEnter entry.
        for (int i = 1; i <= c.gridButtons.Length; i++)
        {
            int index = i;
            GameObject cell = Obj("Cell" + i, grid);
            cell.AddComponent<Image>();
            Label("Text", cell, i.ToString());
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
            entry.callback.AddListener(data => c.GetKeyboardButtonEnterEventCallback(index));
            cell.AddComponent<EventTrigger>().triggers.Add(entry);
            c.gridButtons[i - 1] = cell;
        }
    }

    /// <summary>What the three games share, wired into the controller's fields of those names.</summary>
    static GameObject Common(MonoBehaviour c, UnityAction start, UnityAction playAgain, UnityAction listen, UnityAction exit)
    {
        GameObject root = Obj("Canvas");
        GameObject startPanel = Obj("StartPanel", root, false);
        // The Start action runs first and the panel hides after it, in the order the listeners
        // were added. The panel starts inactive, so Start can be clicked only once the panel is
        // shown.
        Btn("Start", startPanel, start).GetComponent<Button>().onClick.AddListener(() => startPanel.SetActive(false));
        GameObject right = Obj("RightPanel", root, false);
        GameObject wrong = Obj("WrongPanel", root, false);
        Label("Text", wrong, "Wrong!");
        // Both PlayAgain buttons share a name. "click PlayAgain" takes the first active one, which
        // is the button of whichever result panel is shown; PlayAgain#1 picks the second if both
        // panels are shown.
        Btn("PlayAgain", right, playAgain);
        Btn("PlayAgain", wrong, playAgain);
        Btn("Listen", root, listen);
        Btn("Exit", root, exit);
        GameObject bar = Obj("TimerBar", root);
        bar.AddComponent<Image>();
        SwipeLevel swipe = Obj("SwipeLevel").AddComponent<SwipeLevel>();
        swipe.gameObject.AddComponent<AudioSource>();
        swipe.swipeClip = Clip("swipe");
        Obj("Ads").AddComponent<GoogleAds>();
        var fields = new Dictionary<string, object>
        {
            ["startPanel"] = startPanel, ["resultDisplayRight"] = right, ["resultDisplayWrong"] = wrong,
            ["progreeBar"] = bar.GetComponent<Image>(), ["timerText"] = Label("Timer", root),
            ["coinsText"] = Label("Coins", root), ["starsText"] = Label("Stars", root), ["levelUp"] = Popup(root),
            ["buttonAudioSource"] = c.gameObject.AddComponent<AudioSource>(), ["buttonClip"] = Clip("button"),
            ["wrongAnswerClip"] = Clip("wrong"), ["rightAnswerClip"] = Clip("right"), ["glassBreakAudioClip"] = Clip("glassBreak"),
        };
        // GetField sees only public fields. A name the controller lacks gives null and is skipped
        // without notice.
        foreach (KeyValuePair<string, object> field in fields)
            c.GetType().GetField(field.Key)?.SetValue(c, field.Value);
        return root;
    }

    /// <summary>
    /// Menu's three calls give the hours 0-7, 8-15 and 16-23, each range closing at minute 59.
    /// </summary>
    static GameMenu.RangeBonusTime Range(GameMenu menu, string name, int hourFrom, int hourTo)
    {
        GameObject parent = Obj(name, menu.mainBonusPanel);
        Label("Info", parent, name + ": 10 EXP");
        // The button starts with no action because the lambda must name button, which cannot be
        // used in its own initializer. The listener is added once the variable is set.
        GameObject button = Btn("Claim" + name, parent, null);
        button.GetComponent<Button>().onClick.AddListener(() => menu.ClaimDailyBonus(button));
        return new GameMenu.RangeBonusTime { Name = name, HourFrom = hourFrom, MinuteFrom = -1, HourTo = hourTo, MinuteTo = 59, ClaimButton = button };
    }

    static GameMenu.BonusInventory Inventory(GameMenu menu, int index, GameObject root, string name, bool isIncrement, int min, int max, int increment)
    {
        // The task text sits under CoinsMission or StarsMission in the bonus panel. Txt is a label
        // with the plain name (Coins or Stars) directly under the Canvas.
        GameObject parent = Obj(name + "Mission", menu.mainBonusPanel);
        Label("Info", parent, "Daily " + name);
        return new GameMenu.BonusInventory
        {
            Invent_Name = name, isIncrement = isIncrement, MinRange = min, MaxRange = max, Increment = increment,
            Txt = Label(name, root), bonusText = Label(name + "Task", parent),
            ClaimButton = Btn("Claim" + name, parent, () => menu.ClaimBonus(index)),
        };
    }

    static PlayerPrefsWatch.PlayerPrefsClass Pref(string key, PlayerPrefsWatch.PlayerPrefsClass.Type type = PlayerPrefsWatch.PlayerPrefsClass.Type.IntType)
    {
        return new PlayerPrefsWatch.PlayerPrefsClass { key = key, type = type };
    }

    /// <summary>
    /// The GameObject constructor appends to Engine.objects, so the order in which objects are
    /// built here is the order Show lists them and Find counts them for NAME#k.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each button gets a child label named Text that shows the button's name. Find by Text alone
    /// therefore returns the first such label in the scene, not a particular button's.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, UnityAction onClick)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<Image>();
        Label("Text", g, name);
        Button b = g.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return g;
    }

    /// <summary>A Race key or slot: an Image with its letter in the child "Alphabet".</summary>
    static GameObject Holder(string name, GameObject parent)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<Image>();
        Label("Alphabet", g);
        return g;
    }

    static GameObject Popup(GameObject root)
    {
        GameObject popup = Obj("LevelUp", root, false);
        popup.AddComponent<Animator>();
        Label("Text", popup);
        return popup;
    }

    /// <summary>
    /// A clip holds only its name. PlayOneShot prints the clip, whose text is that name, so these
    /// names appear in the sound lines.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
