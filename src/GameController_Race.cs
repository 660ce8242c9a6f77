/*
 * A timed spelling round: a random word from a word list has its letters scattered over the
 * keyboard holders, the remaining holders get random lowercase letters, and the player moves
 * letters into a row of output slots to rebuild the word. Update drives the round through turn
 * (Generate, Middle, NonGenerate) while mode is Playing, and it runs the countdown. Pointer-enter
 * and pointer-exit triggers, together with flags on SwipeLevel.instance, move letters between the
 * keyboard and the slots. userWord, currentIndexUser and the queue of emptied slots stay in step
 * with the slots. A filled or timed-out word is scored, coins or stars are saved to PlayerPrefs,
 * and ResetKeyboardAlphabet sets turn back to Generate for the next word.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class GameController_Race : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static GameController_Race instance;
    public GameMode mode;
    public ControlTurn turn;
    /// <summary>
    /// The candidate words; one is picked at random for each round in SetNextWord.
    /// </summary>
    public string[] textAsset;

    public RectTransform outputParent;
    public GameObject placeButton;

	public AlphabetHolder[] alphabets;
	public GameObject[] placeButtons;

	public GameObject startPanel;

	public Image progreeBar;
	public Text timerText;

	public Text coinsText;
    public Text starsText;

	public GameObject resultDisplayRight;
	public GameObject resultDisplayWrong;

    public AudioSource buttonAudioSource;
    public AudioClip buttonClip;
    public AudioClip wrongAnswerClip;
	public AudioClip rightAnswerClip;
	public AudioClip glassBreakAudioClip;

    public string wordFileName = "Vocab";
    public float timeBombTimer = 25.0f;
    public float PlayAgainWaitTime = 1.0f;

    public float offSetX = 35;
    public float spaceBetween = 55;
    public int totalButtons = 12;

    public string actualWord = string.Empty;
    public string userWord = string.Empty;

    public Color defaultUserColor = Color.yellow;
    public Color defaultKeyboardColor = Color.white;

    /// <summary>
    /// Indices of output slots the player has emptied, oldest first; the next keyboard letter
    /// refills the oldest emptied slot before any new slot is appended.
    /// </summary>
    private Queue<int> previousIndexUserList = new Queue<int>();

    /// <summary>
    /// Count of slots filled by appending; reaching actualWord.Length ends the word, and it is not
    /// decremented when a slot is emptied.
    /// </summary>
    public int currentIndexUser;
    public GameObject levelUp;

    /// <summary>
    /// Counts skips until five, when an interstitial is shown and the count resets; rightCount and
    /// wrongCount work the same way at ten and five.
    /// </summary>
    private int skipCount = 0;
    public int rightCount = 0;
    public int wrongCount = 0;

    public enum GameMode
    {
        Started,
        Playing,
        Paused,
        EndResult,
        Quit
    }

    public enum ControlTurn
    {
        Generate,
        Middle,
        NonGenerate
    }

    /// <summary>
    /// Seconds spent on the current word, compared against timeBombTimer in Update and zeroed by
    /// ResetKeyboardAlphabet.
    /// </summary>
    private float elapsedTime = 0.0f;

    private int totalCoins = 0;
    private int totalStars = 0;

    protected void Awake() 
	{
        instance = this;
    }

    private void Start()
    {
        EtceteraAndroid.initTTS();
        if (WordGenerator.instance != null)
        {
            textAsset = WordGenerator.instance.GetTextFromResources(wordFileName);
            //Keyboard - Source
            int i = 0;
            // The keyboard holders get the same enter/exit wiring as the slots below: enter
            // highlights the holder and exit moves its letter.
            foreach (AlphabetHolder alphabet in alphabets)
            {
                // A per-iteration copy, so each lambda keeps its own index instead of sharing i,
                // which ends at alphabets.Length.
                int tempIndex = i;
                EventTrigger.Entry entryEnter = new EventTrigger.Entry();
                entryEnter.eventID = EventTriggerType.PointerEnter;
                entryEnter.callback.RemoveAllListeners();
                entryEnter.callback.AddListener((eventData) => { GetKeyboardButtonEnterEventCallback(tempIndex); });
                alphabet.gameObject.AddComponent<EventTrigger>().triggers.Add(entryEnter);

                EventTrigger.Entry entryExit = new EventTrigger.Entry();
                entryExit.eventID = EventTriggerType.PointerExit;
                entryExit.callback.RemoveAllListeners();
                // Leaving the holder is what commits the move, so the pointer-exit event calls the
                // Clicked callback.
                entryExit.callback.AddListener((eventData) => { GetKeyboardButtonClickedEventCallback(tempIndex); });
                alphabet.gameObject.AddComponent<EventTrigger>().triggers.Add(entryExit);
                i++;
            }

            //Dynamically Creating Placer Buttons
            placeButtons = new GameObject[totalButtons];
            for (int count = 0; count < totalButtons; count++)
            {
                placeButtons[count] = (GameObject)Instantiate(placeButton, transform.eulerAngles, Quaternion.identity);
                // The position is set before parenting, and SetParent with worldPositionStays
                // false keeps it as a local offset; for example slot 3 sits at 35 + 3 * 55 = 200
                // inside outputParent.
                placeButtons[count].GetComponent<RectTransform>().position = new Vector3(offSetX + (count * spaceBetween), 0.0f, 0.0f);
                placeButtons[count].GetComponent<RectTransform>().SetParent(outputParent, false);
                int tempIndex = count;
                EventTrigger.Entry entryEnter = new EventTrigger.Entry();
                entryEnter.eventID = EventTriggerType.PointerEnter;
                entryEnter.callback.RemoveAllListeners();
                entryEnter.callback.AddListener((eventData) => { GetUserButtonEnterEventCallback(tempIndex); });
                placeButtons[count].gameObject.AddComponent<EventTrigger>().triggers.Add(entryEnter);

                EventTrigger.Entry entryExit = new EventTrigger.Entry();
                entryExit.eventID = EventTriggerType.PointerExit;
                entryExit.callback.RemoveAllListeners();
                entryExit.callback.AddListener((eventData) => { GetUserButtonClickedEventCallback(tempIndex); });
                placeButtons[count].gameObject.AddComponent<EventTrigger>().triggers.Add(entryExit);
                // Slots start hidden; ActivatedOutputButtons shows only as many as the current
                // word has letters.
                placeButtons[count].gameObject.SetActive(false);
            }
        }
        if (startPanel != null)
        {
            StartCoroutine(PanelStart());
        }
    }

    public void GetUserButtonEnterEventCallback(int index) 
	{
        // Highlighting happens only while Playing and while SwipeLevel reports isOn; the slot is
        // recorded as currentButton, and colorSet tells SwipeLevel which colour to restore.
        if (mode == GameMode.Playing)
        {
            if (SwipeLevel.instance != null)
            {
                if (SwipeLevel.instance.isOn)
                {
                    SwipeLevel.instance.isEnter = true;
                    placeButtons[index].GetComponent<Image>().color = SwipeLevel.instance.color;
                    SwipeLevel.instance.colorSet = defaultUserColor;
                    SwipeLevel.instance.currentButton = placeButtons[index].GetComponent<RectTransform>();
                }
            }
        }
    }

    public void GetKeyboardButtonEnterEventCallback(int index) 
	{
        if (mode == GameMode.Playing)
        {
            if (SwipeLevel.instance != null)
            {
                if (SwipeLevel.instance.isOn)
                {
                    SwipeLevel.instance.isEnter = true;
                    alphabets[index].GetComponent<Image>().color = SwipeLevel.instance.color;
                    SwipeLevel.instance.colorSet = defaultKeyboardColor;
                    SwipeLevel.instance.currentButton = alphabets[index].GetComponent<RectTransform>();
                }
            }
        }
    }

    private IEnumerator PanelStart() 
	{
        yield return new WaitForSeconds(1.0f);
        startPanel.gameObject.SetActive(true);
    }

	private void Update() 
	{
        if (mode == GameMode.Playing)
        {
            if (WordGenerator.instance != null)
            {
                // Each ad counter is checked every Playing frame and reset when it reaches its
                // threshold, so one threshold gives one interstitial.
                if (skipCount >= 5)
                {
                    skipCount = 0;
                    if (GoogleAds.instance != null)
                    {
                        GoogleAds.instance.ShowInterestial();
                    }
                }
                if (rightCount >= 10)
                {
                    rightCount = 0;
                    if (GoogleAds.instance != null)
                    {
                        GoogleAds.instance.ShowInterestial();
                    }
                }
                if (wrongCount >= 5)
                {
                    wrongCount = 0;
                    if (GoogleAds.instance != null)
                    {
                        GoogleAds.instance.ShowInterestial();
                    }
                }
                if (turn == ControlTurn.NonGenerate)
                {
                    // Example: with timeBombTimer 25 and elapsedTime 10, the bar fill is 1 - 10/25
                    // = 0.6 and the text shows RoundToInt(15) = "15".
                    elapsedTime += Time.deltaTime;
                    if (progreeBar != null)
                    {
                        progreeBar.fillAmount = 1.0f - (elapsedTime / timeBombTimer);
                    }
                    if (timerText != null)
                    {
                        timerText.text = Mathf.RoundToInt(timeBombTimer - elapsedTime).ToString();
                    }
                    if (elapsedTime >= timeBombTimer)
                    {
                        wrongCount++;
                        Debug.LogWarning("Timer Finished");
                        buttonAudioSource.PlayOneShot(glassBreakAudioClip);
                        // TimerFinished sets mode to EndResult before its first yield, so this
                        // branch cannot fire again on the next frame.
                        StartCoroutine(TimerFinished());
                    }
                }
                else if (turn == ControlTurn.Generate)
                {
                    // Moving to Middle before starting the coroutine stops later frames from
                    // starting SetNextWord again while it waits; SetNextWord sets NonGenerate when
                    // it is done.
                    turn = ControlTurn.Middle;
                    StartCoroutine(SetNextWord());
                }
            }
        }
    }

    /// <summary>
    /// A timeout is handled like a wrong answer: the keyboard and user state are cleared, then the
    /// wrong-result panel is shown.
    /// </summary>
    private IEnumerator TimerFinished() 
	{
        mode = GameMode.EndResult;
        Debug.LogWarning("Wrong");
        yield return StartCoroutine(ResetKeyboardAlphabet());
        yield return StartCoroutine(GetResultsToShow(false));
    }

    /// <summary>
    /// Scans forward from index, wrapping from the last holder to 0, until it finds a holder with
    /// no letter, and returns that holder's index; it keeps scanning as long as every holder it
    /// checks is filled.
    /// </summary>
    public int GetIndexOfUnique(int index)
    {
        while (alphabets[index].GetAlphabetText() != string.Empty)
        {
            if (index >= (alphabets.Length - 1))
            {
                index = 0;
            }
            else
            {
                index++;
            }
        }
        return index;
    }

    private IEnumerator SetNextWord() 
	{
        yield return new WaitForSeconds(0.0f);
        // Random.Range with int arguments excludes the upper bound, so any word in textAsset can
        // be chosen.
        actualWord = textAsset[Random.Range(0, textAsset.Length)];
        char[] ch = actualWord.ToCharArray();
        int index = 0;
        for (int i = 0; i < ch.Length; i++)
        {
            // Each letter of the word starts at a random holder and moves to the next free one, so
            // each letter lands in its own holder.
            index = Random.Range(0, alphabets.Length);
            index = GetIndexOfUnique(index);
            alphabets[index].SetAlphabetText(ch[i].ToString(), true, false);
        }
        string letter = string.Empty;
        for (int i = 0; i < alphabets.Length; i++)
        {
            if (alphabets[i].GetAlphabetText() == string.Empty)
            {
                // Range(0, 26) gives 0 to 25, and adding 97 maps that onto the ASCII lowercase
                // letters 'a' to 'z' as filler.
                letter = (char)(Random.Range(0, 26) + 97) + string.Empty;
                alphabets[i].SetAlphabetText(letter, true, false);
            }
        }
        // Every slot is cleared and hidden first, then only the first actualWord.Length slots are
        // shown, so slots left over from a longer previous word do not stay visible.
        yield return StartCoroutine(DeactivatedOutputButtons());
        yield return StartCoroutine(ActivatedOutputButtons());
        // The countdown in Update starts only now, after the keyboard and slots are ready, and the
        // new word is spoken.
        turn = ControlTurn.NonGenerate;
        ListenVoice();
    }

    private IEnumerator DeactivatedOutputButtons() 
	{
        yield return new WaitForSeconds(0.0f);
        for (int i = 0; i < totalButtons; i++) 
		{
            placeButtons[i].GetComponent<AlphabetHolder>().SetAlphabetText(string.Empty, false, false);
            // sourceIndex -1 marks a slot that holds no letter taken from the keyboard; the
            // removal callback checks it.
            placeButtons[i].GetComponent<AlphabetHolder>().sourceIndex = -1;
            placeButtons[i].gameObject.SetActive(false);
        }
    }

    private IEnumerator ActivatedOutputButtons() 
	{
        yield return new WaitForSeconds(0.0f);
        // The word must not be longer than totalButtons. Otherwise no slot is shown.
        if (actualWord.Length <= totalButtons)
        {
            for (int i = 0; i < actualWord.Length; i++)
            {
                placeButtons[i].gameObject.SetActive(true);
            }
        }
        else
        {
            Debug.LogError("Create More Buttons");
        }
    }

    /// <summary>
    /// Clears every keyboard holder and all per-word user state, and sets turn to Generate so the
    /// next Playing frame builds a new word. Only a skip resumes Playing here; after a right or
    /// wrong answer, mode stays EndResult until the result flow changes it.
    /// </summary>
    private IEnumerator ResetKeyboardAlphabet(bool isSkip = false) 
	{
        yield return new WaitForSeconds(0.0f);
        for (int i = 0; i < alphabets.Length; i++) 
		{
            alphabets[i].SetAlphabetText(string.Empty, false, false);
        }
        turn = ControlTurn.Generate;
        if (isSkip)
        {
            mode = GameMode.Playing;
        }
        elapsedTime = 0.0f;
        userWord = string.Empty;
        currentIndexUser = 0;
        previousIndexUserList.Clear();

    }

    public void GetUserButtonClickedEventCallback(int index) 
	{
        if (mode == GameMode.Playing)
        {
            if (SwipeLevel.instance != null)
            {
                // A move happens only when the pointer entered this element first (isEnter) and
                // SwipeLevel is still on; all three flags are then cleared, so one exit causes at
                // most one move.
                if (SwipeLevel.instance.isEnter)
                {
                    if (SwipeLevel.instance.isOn)
                    {
                        SwipeLevel.instance.PlaySoundForRace();
                        SwipeLevel.instance.isOff = false;
                        SwipeLevel.instance.isOn = false;
                        SwipeLevel.instance.isEnter = false;
                        placeButtons[index].GetComponent<Image>().color = defaultUserColor;
                        SwipeLevel.instance.currentButton = null;
                        if (placeButtons[index].GetComponent<AlphabetHolder>().sourceIndex >= 0)
                        {
                            // The slot's letter goes back to the keyboard holder recorded in
                            // sourceIndex, and the slot is queued so the next keyboard letter
                            // refills it first.
                            alphabets[placeButtons[index].GetComponent<AlphabetHolder>().sourceIndex].SetAlphabetText(placeButtons[index].GetComponent<AlphabetHolder>().GetAlphabetText(), true, false);
                            placeButtons[index].GetComponent<AlphabetHolder>().SetAlphabetText(string.Empty, false, false);
                            placeButtons[index].GetComponent<AlphabetHolder>().sourceIndex = -1;
                            previousIndexUserList.Enqueue(index);

                            //Update User Word
                            userWord = userWord.Substring(0, index) + " " + userWord.Substring(index + 1);
                            Debug.LogWarning(userWord);
                        }
                    }
                }
            }
        }
    }

    public void GetKeyboardButtonClickedEventCallback(int index) 
	{
        if (mode == GameMode.Playing)
        {
            if (SwipeLevel.instance != null)
            {
                if (SwipeLevel.instance.isEnter)
                {
                    if (SwipeLevel.instance.isOn)
                    {
                        SwipeLevel.instance.PlaySoundForRace();
                        SwipeLevel.instance.isOff = false;
                        SwipeLevel.instance.isOn = false;
                        SwipeLevel.instance.isEnter = false;
                        Debug.LogWarning("Changed " + alphabets[index].transform.FindChild("Alphabet").gameObject.name);
                        alphabets[index].GetComponent<Image>().color = defaultKeyboardColor;
                        SwipeLevel.instance.currentButton = null;

                        if (alphabets[index].GetAlphabetText() != string.Empty)
                        {
                            // Emptied slots are refilled before anything is appended. Example:
                            // with "ca" placed, emptying slot 0 gives " a" and queues 0; the next
                            // letter x refills slot 0 to give "xa", and currentIndexUser stays at
                            // 2.
                            if (previousIndexUserList.Count > 0)
                            {
                                int indexPrevious = previousIndexUserList.Dequeue();

                                placeButtons[indexPrevious].GetComponent<AlphabetHolder>().sourceIndex = index;
                                placeButtons[indexPrevious].GetComponent<AlphabetHolder>().SetAlphabetText(alphabets[index].GetAlphabetText(), true, false);

                                //Update User Word
                                char[] modiWord = userWord.ToCharArray();
                                // Only the first character of the holder's text is written into
                                // the matching position of userWord.
                                modiWord[indexPrevious] = alphabets[index].GetAlphabetText().ToCharArray()[0];
                                userWord = new string(modiWord);

                                Debug.LogWarning(userWord + " : " + alphabets[index].GetAlphabetText());

                                alphabets[index].SetAlphabetText(string.Empty, false, true);
                            }
                            else if (currentIndexUser < (actualWord.Length))
                            {
                                placeButtons[currentIndexUser].GetComponent<AlphabetHolder>().sourceIndex = index;
                                placeButtons[currentIndexUser].GetComponent<AlphabetHolder>().SetAlphabetText(alphabets[index].GetAlphabetText(), true, false);

                                //Update User Word
                                userWord = userWord + alphabets[index].GetAlphabetText();

                                alphabets[index].SetAlphabetText(string.Empty, false, true);
                                currentIndexUser++;
                            }
                        }

                        // Completion depends on appended slots only. For "cat", the third append
                        // makes currentIndexUser 3; mode becomes EndResult, input stops, and the
                        // word is scored.
                        if (currentIndexUser >= (actualWord.Length))
                        {
                            mode = GameMode.EndResult;
                            StartCoroutine(SetUserCompleted());
                        }
                    }
                }
            }
        }
    }

    private IEnumerator SetUserCompleted() 
	{
        yield return new WaitForSeconds(0.0f);
        Debug.LogWarning("." + actualWord + ":" + userWord + ".");
        // The comparison ignores case, and any slot still emptied holds a space, so it counts as a
        // mismatch against a word without spaces.
        if (actualWord.ToLower().Equals(userWord.ToLower()))
        {
            Debug.LogWarning("Right");
            rightCount++;
            StartCoroutine(PlaySnd(buttonAudioSource, rightAnswerClip, 0.01f));
            // Random.Range(0, 4) returns 0 to 3, so a value of 1 (one chance in four) gives a
            // star, and the other three values give 10 coins.
            int rndR = Random.Range(0, 4);
            if (rndR == 1)
            {
                if (starsText != null)
                {
                    int stars = 1;
                    // The daily tally is raised from zero if it is negative, then the reward is
                    // added and saved, and "Daily" records the time of the reward.
                    int tempStars = PlayerPrefs.GetInt("TempDailyStars", 0);
                    if (tempStars < 0)
                    {
                        tempStars = 0;
                    }
                    tempStars += stars;
                    PlayerPrefs.SetInt("TempDailyStars", tempStars);
                    PlayerPrefs.SetString("Daily", System.DateTime.Now.ToString());
                    totalStars += stars;
                    if (levelUp != null)
                    {
                        // Turning the panel off and then on re-enables it even when it was already
                        // active, before its text is set and the Close trigger fires two seconds
                        // later.
                        levelUp.gameObject.SetActive(false);
                        levelUp.gameObject.SetActive(true);
                        levelUp.transform.FindChild("Text").GetComponent<Text>().text = "You Have Got " + stars + " Stars";
                        // The keyboard holders' Animators stay off while the reward panel shows
                        // and are switched back on after the right-answer result.
                        SetAnimatorViaCode(false);
                        yield return new WaitForSeconds(2.0f);
                        levelUp.gameObject.GetComponent<Animator>().SetTrigger("Close");
                        yield return new WaitForSeconds(1.0f);
                    }
                    // The total is formatted as four digits, for example 10 becomes "0010", and
                    // then saved under "Stars" for StartGame to load.
                    starsText.text = totalStars.ToString("0000");
                    PlayerPrefs.SetInt("Stars", totalStars);
                }
            }
            else
            {
                if (coinsText != null)
                {
                    totalCoins += 10;
                    int tempCoins = PlayerPrefs.GetInt("TempDailyCoins", 0);
                    if (tempCoins < 0)
                    {
                        tempCoins = 0;
                    }
                    tempCoins += 10;
                    PlayerPrefs.SetInt("TempDailyCoins", tempCoins);
                    PlayerPrefs.SetString("Daily", System.DateTime.Now.ToString());
                    if (levelUp != null)
                    {
                        levelUp.gameObject.SetActive(false);
                        levelUp.gameObject.SetActive(true);
                        levelUp.transform.FindChild("Text").GetComponent<Text>().text = "You Have Got 10 Coins";
                        SetAnimatorViaCode(false);
                        yield return new WaitForSeconds(2.0f);
                        levelUp.gameObject.GetComponent<Animator>().SetTrigger("Close");
                        yield return new WaitForSeconds(1.0f);
                    }
                    coinsText.text = totalCoins.ToString("0000");
                    PlayerPrefs.SetInt("Coins", totalCoins);
                }
            }
            // The reset comes before the result, so turn is already Generate; when WaitAndPlay
            // sets Playing again, Update starts the next word.
            yield return StartCoroutine(ResetKeyboardAlphabet());
            yield return StartCoroutine(GetResultsToShow(true));
            SetAnimatorViaCode(true);
        }
        else
        {
            Debug.LogWarning("Wrong");
            wrongCount++;
            yield return StartCoroutine(ResetKeyboardAlphabet());
            yield return StartCoroutine(GetResultsToShow(false));
        }
    }

    private IEnumerator GetResultsToShow(bool isRight) 
	{
        yield return new WaitForSeconds(0.0f);
        // A right answer goes on by itself after PlayAgainWaitTime, while a wrong answer shows its
        // panel and waits for PlayAgain.
        if (resultDisplayRight != null && isRight)
        {
            yield return StartCoroutine(WaitAndPlay());
        }
        else if (resultDisplayWrong != null && !isRight)
        {
            StartCoroutine(PlaySnd(buttonAudioSource, wrongAnswerClip, 0f));
            resultDisplayWrong.SetActive(true);
        }
    }

    public void Exit() 
	{
        StartCoroutine(ExitAndGo());
    }

    /// <summary>
    /// After PlayAgainWaitTime, the scene at build index 0 is loaded.
    /// </summary>
    private IEnumerator ExitAndGo() 
	{
        yield return new WaitForSeconds(PlayAgainWaitTime);
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Resuming is allowed only while SwipeLevel reports isOff; WaitAndPlay hides both result
    /// panels and sets Playing.
    /// </summary>
    public void PlayAgain() 
	{
        if (SwipeLevel.instance != null)
        {
            if (SwipeLevel.instance.isOff)
            {
                StartCoroutine(WaitAndPlay());
            }
        }
    }

    private IEnumerator WaitAndPlay() 
	{
        yield return new WaitForSeconds(PlayAgainWaitTime);
        resultDisplayRight.SetActive(false);
        resultDisplayWrong.SetActive(false);
        mode = GameMode.Playing;
    }

    /// <summary>
    /// The button form of replaying the word checks the same isOff flag, while ListenVoice speaks
    /// right after each new word with no check.
    /// </summary>
    public void ListenToVoice()
    {
        if (SwipeLevel.instance != null)
        {
            if (SwipeLevel.instance.isOff)
            {
                Debug.LogWarning("Play Sound Of " + actualWord);
                EtceteraAndroid.speak(actualWord);
            }
        }
    }

    private void ListenVoice()
    {
        Debug.LogWarning("Play Sound Of " + actualWord);
        EtceteraAndroid.speak(actualWord);
    }

    /// <summary>
    /// Runs only from the Started mode; StartGame loads the saved coin and star totals into the
    /// texts, waits one second, turns the keyboard Animators on and enters Playing.
    /// </summary>
    public void SetStartGame()
    {
        if (mode == GameMode.Started)
        {
            if (SwipeLevel.instance != null)
            {
                if (SwipeLevel.instance.isOff)
                {
                    StartCoroutine(StartGame());
                }
            }
        }
    }

    private IEnumerator StartGame() 
	{
        if (coinsText != null)
        {
            totalCoins = PlayerPrefs.GetInt("Coins", 0);
            coinsText.text = totalCoins.ToString("0000");
        }
        if (starsText != null)
        {
            totalStars = PlayerPrefs.GetInt("Stars", 0);
            starsText.text = totalStars.ToString("0000");
        }
        yield return new WaitForSeconds(1.0f);
        SetAnimatorViaCode(true);
        mode = GameMode.Playing;
    }

    /// <summary>
    /// Each keyboard holder's Animator is on its parent object, not on the holder itself.
    /// </summary>
    private void SetAnimatorViaCode(bool isActive) 
	{
        for (int i = 0; i < alphabets.Length; i++) 
		{
            alphabets[i].transform.parent.GetComponent<Animator>().enabled = isActive;
        }
    }

    /// <summary>
    /// A skip counts toward the interstitial threshold and clears the round with isSkip true, so
    /// play resumes at once on a new word without showing a result; it happens only when coinsText
    /// is assigned.
    /// </summary>
    public void SetSkip() 
	{
        if (mode == GameMode.Playing)
        {
            if (SwipeLevel.instance != null)
            {
                if (SwipeLevel.instance.isOff)
                {
                    StartCoroutine(Skip());
                }
            }
        }
    }

    private IEnumerator Skip()
    {
        yield return new WaitForSeconds(0.0f);
        if (coinsText != null)
        {
            skipCount++;
            StartCoroutine(ResetKeyboardAlphabet(true));
        }
    }

    /// <summary>
    /// Plays the clip once on the given source after waitDuration seconds, so it does not interrupt
    /// a sound already playing.
    /// </summary>
    private IEnumerator PlaySnd(AudioSource source, AudioClip clip, float waitDuration) 
	{
        yield return new WaitForSeconds(waitDuration);
        source.PlayOneShot(clip);
    }
}
