/*
 * Runs a listening game: a word drawn from a text resource is spoken aloud, and the player must
 * pick it from a row of word buttons before a countdown runs out. While mode is Playing, Update
 * advances a three-step turn cycle: Generate starts SetNextWord, Middle waits for it, and
 * NonGenerate runs the timer. A swipe selection, finished when the pointer leaves a button, sets
 * EndResult and hands the chosen text to SetUserCompleted. That method awards coins or stars,
 * saved in PlayerPrefs, and resets the buttons back to Generate. Counters of right, wrong and
 * skipped answers trigger interstitial ads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
public class GameController_Guess : MonoBehaviour
{
	public enum ControlTurn
	{
		/// <summary>
		/// Generate asks Update to draw a new word, Middle blocks repeats while SetNextWord runs,
		/// and NonGenerate means a word is shown and the timer is counting.
		/// </summary>
		Generate,Middle,NonGenerate
	}
	public enum GameMode
	{
		Started,Playing,Paused,EndResult,Quit
	}
	public GameMode mode;
	public ControlTurn turn;
	
	public GameObject startPanel;

	public string wordFileName = "Vocab";
	public string[] textAsset;
	public WordHolder[] words;
	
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
	public GameObject levelUp;

	float elapsedTime;

	int totalCoins;
	int totalStars;

	/// <summary>
	/// Ad counters: Update shows an interstitial and zeroes each one at 5 skips, 10 right answers
	/// or 5 wrong answers.
	/// </summary>
	int skipCount;
	public int rightCount,wrongCount;

	/// <summary>
	/// Seconds allowed per word before the answer counts as wrong.
	/// </summary>
	public float timeBombTimer = 5f;
	public float PlayAgainWaitTime = 1f;

	[HideInInspector]
	public string actualWord = string.Empty;
	[HideInInspector]
	public string userWord = string.Empty;

	void Start ()
	{
		EtceteraAndroid.initTTS ();

		// Each line of the resource becomes one candidate word.
		textAsset = GetTextFromResources (wordFileName);

		for (int i = 0; i < words.Length; i++) 
		{
			int tempIndex = i;
			// Entering a button highlights it and leaving it completes the selection, so a choice
			// is made on pointer exit rather than on click.
			EventTrigger.Entry entry = new EventTrigger.Entry ();
			entry.eventID = EventTriggerType.PointerEnter;
			entry.callback.RemoveAllListeners ();
			entry.callback.AddListener ((eventData) => {
				GetKeyboardButtonEnterEventCallback(tempIndex);
			});
			// Each entry goes on its own newly added EventTrigger, so every word object ends up
			// with two of them.
			words [i].gameObject.AddComponent<EventTrigger> ().triggers.Add (entry);
			
			EventTrigger.Entry entry1 = new EventTrigger.Entry ();
			entry1.eventID = EventTriggerType.PointerExit;
			entry1.callback.RemoveAllListeners ();
			entry1.callback.AddListener ((eventData) => {
				GetKeyboardButtonClickedEventCallback(tempIndex);
			});
			words [i].gameObject.AddComponent<EventTrigger> ().triggers.Add (entry1);
		}
		
		if (startPanel != null)
			StartCoroutine (PanelStart ());
	}
	public void GetKeyboardButtonEnterEventCallback(int index)
	{
		if (mode == GameMode.Playing) 
		{
			if (SwipeLevel.instance != null && SwipeLevel.instance.isOn) 
			{
				SwipeLevel.instance.isEnter = true;
				
				words[index].GetComponent<Image>().color = SwipeLevel.instance.color;
				SwipeLevel.instance.currentButton = words[index].GetComponent<RectTransform>();
			}
		}
	}
	IEnumerator PanelStart()
	{
		yield return new WaitForSeconds (1f);
		startPanel.gameObject.SetActive (true);
	}
	public string[] GetTextFromResources(string fileName)
	{
		TextAsset t1 = Resources.Load<TextAsset>(fileName);
		// Splits only on CRLF pairs, so a file with bare LF line ends comes back as a single
		// entry.
		return System.Text.RegularExpressions.Regex.Split(t1.text, "\r\n");
	}
	void Update ()
	{
		if (mode == GameMode.Playing) 
		{
			if(skipCount >= 5)
			{
				skipCount = 0;
				
				if (GoogleAds.instance != null)
					GoogleAds.instance.ShowInterestial ();
			}

			if (rightCount >= 10)
			{
				rightCount = 0;
				
				if (GoogleAds.instance != null)
					GoogleAds.instance.ShowInterestial ();
			}

			if (wrongCount >= 5)
			{
				wrongCount = 0;
				
				if (GoogleAds.instance != null)
					GoogleAds.instance.ShowInterestial ();
			}

			if (turn == ControlTurn.NonGenerate) 
			{
				elapsedTime += Time.deltaTime;
				if (progreeBar != null)
					progreeBar.fillAmount = 1f - elapsedTime / timeBombTimer;
				if (timerText != null) 
				{
					timerText.text = Mathf.RoundToInt(timeBombTimer - elapsedTime) + string.Empty;
				}
				// TimerFinished sets EndResult before its first yield, so the timer stops and this
				// branch fires once per word.
				if (elapsedTime >= timeBombTimer) 
				{
					wrongCount ++;
					Debug.LogWarning ("Timer Finished");
					
					buttonAudioSource.PlayOneShot (glassBreakAudioClip);
					
					StartCoroutine (TimerFinished());
				}
			}
			else if(turn == ControlTurn.Generate)
			{
				// Middle keeps later frames from starting a second SetNextWord before the first
				// one finishes.
				turn = ControlTurn.Middle;
				StartCoroutine (SetNextWord ());
			}
		}
	}
	IEnumerator TimerFinished()
	{
		mode = GameMode.EndResult;
		Debug.LogWarning ("Wrong");
		yield return StartCoroutine (ResetKeyboardWord());
		yield return StartCoroutine (GetResultsToShow(false));
	}
	IEnumerator SetNextWord()
	{
		yield return new WaitForSeconds (0f);
		actualWord = textAsset[Random.Range(0,textAsset.Length)];
		// Range(0, 2) yields 0 or 1, so the spoken word lands in one of the first two slots; the
		// other slots get random lines, which may repeat it.
		int indX = Random.Range (0, 2);
		for (int i = 0; i < words.Length; i++) 
		{
			if(i == indX)
				words[indX].SetWordText(actualWord);
			else
				words[i].SetWordText(textAsset[Random.Range(0,textAsset.Length)]);
		}
		// The countdown starts only now, after the buttons are filled.
		turn = ControlTurn.NonGenerate;
		ListenVoice ();
	}
	IEnumerator ResetKeyboardWord(bool isSkip = false)
	{
		yield return new WaitForSeconds (0f);
		for (int i = 0; i < words.Length; i++) 
		{
			words[i].SetWordText(string.Empty);
		}
		turn = ControlTurn.Generate;
		// Only a skip resumes play here; after an answer, mode stays EndResult until WaitAndPlay
		// or PlayAgain sets Playing.
		if(isSkip == true)
			mode = GameMode.Playing;
		elapsedTime = 0;
		userWord = string.Empty;
	}
	public void GetKeyboardButtonClickedEventCallback(int index)
	{
		if (mode == GameMode.Playing) 
		{
			// Requires isEnter from an earlier PointerEnter during an active swipe, so leaving a
			// button outside a swipe selects nothing.
			if (SwipeLevel.instance != null && SwipeLevel.instance.isEnter && SwipeLevel.instance.isOn) 
			{
				SwipeLevel.instance.PlaySoundForRace();
				SwipeLevel.instance.isOff = false;
				SwipeLevel.instance.isOn = false;
				SwipeLevel.instance.isEnter = false;
				words[index].GetComponent<Image>().color = Color.white;
				SwipeLevel.instance.currentButton = null;
				
				userWord = words[index].GetWordText();
				// EndResult stops the timer and blocks further selections while the answer is
				// judged.
				mode = GameMode.EndResult;
				StartCoroutine (SetUserCompleted());
			}
		}
	}
	IEnumerator SetUserCompleted()
	{
		yield return new WaitForSeconds (0f);
		Debug.LogWarning ("."+actualWord+":"+userWord+".");
		// The comparison ignores letter case.
		if (actualWord.ToLower().Equals(userWord.ToLower())) 
		{
			Debug.LogWarning ("Right");
			rightCount ++;
			StartCoroutine (PlaySnd (buttonAudioSource, rightAnswerClip, 0.01f));
			// Yields 0 to 3, so on average one right answer in four gives a star and the rest give
			// 10 coins.
			int rndR = Random.Range(0,4);
			if(rndR == 1)
			{
				if (starsText != null)
				{
					int stars = 1;
					int tempStars = PlayerPrefs.GetInt("TempDailyStars", 0);
					if(tempStars<0)
					{
						tempStars = 0;
					}
					tempStars += stars;
					
					Debug.LogWarning(System.DateTime.Now.ToString());
					
					PlayerPrefs.SetInt("TempDailyStars", tempStars);
					PlayerPrefs.SetString("Daily", System.DateTime.Now.ToString());
					totalStars+=stars;
					if (levelUp != null)
					{
						
						levelUp.gameObject.SetActive(false);
						
						levelUp.gameObject.SetActive(true);
						levelUp.transform.FindChild("Text").GetComponent<Text>().text = "You Have Got "+stars+" Stars";
						// Word button animators stay off while the popup shows; they are switched
						// back on after the right-answer result.
						SetAnimatorViaCode(false);
						yield return new WaitForSeconds(2f);
						levelUp.gameObject.GetComponent<Animator>().SetTrigger("Close");
						yield return new WaitForSeconds(1f);
						
					}
					starsText.text = totalStars.ToString("0000");
					// The star total is saved only after the popup's three seconds have passed.
					PlayerPrefs.SetInt("Stars", totalStars);
				}
			}
			else
			{
				if (coinsText != null)
				{
					totalCoins += 10;
					int tempCoins = PlayerPrefs.GetInt("TempDailyCoins", 0);
					if(tempCoins<0)
					{
						tempCoins = 0;
					}
					tempCoins+=10;

					Debug.LogWarning(System.DateTime.Now.ToString());

					PlayerPrefs.SetInt("TempDailyCoins", tempCoins);
					PlayerPrefs.SetString("Daily", System.DateTime.Now.ToString());
					if (levelUp != null)
					{
						
						levelUp.gameObject.SetActive(false);
						
						levelUp.gameObject.SetActive(true);
						levelUp.transform.FindChild("Text").GetComponent<Text>().text = "You Have Got 10 Coins";
						SetAnimatorViaCode(false);
						yield return new WaitForSeconds(2f);
						levelUp.gameObject.GetComponent<Animator>().SetTrigger("Close");
						yield return new WaitForSeconds(1f);
						
					}
					coinsText.text = totalCoins.ToString("0000");
					PlayerPrefs.SetInt("Coins", totalCoins);
				}
			}
			
			yield return StartCoroutine (ResetKeyboardWord());
			yield return StartCoroutine (GetResultsToShow(true));
			SetAnimatorViaCode (true);
		} 
		else 
		{
			Debug.LogWarning ("Wrong");
			wrongCount ++;
			yield return StartCoroutine (ResetKeyboardWord());
			yield return StartCoroutine (GetResultsToShow(false));
		}
	}
	IEnumerator GetResultsToShow(bool isRight)
	{
		yield return new WaitForSeconds (0f);
		// A right answer resumes play through WaitAndPlay after PlayAgainWaitTime, and only if
		// resultDisplayRight is assigned; a wrong answer shows resultDisplayWrong and waits for
		// PlayAgain.
		if (resultDisplayRight != null && isRight == true) 
		{
			yield return StartCoroutine (WaitAndPlay ());
		}
		else if (resultDisplayWrong != null && isRight == false) 
		{
			StartCoroutine (PlaySnd (buttonAudioSource, wrongAnswerClip, 0f));
			resultDisplayWrong.SetActive(true);
		}
	}
	public void Exit()
	{
		StartCoroutine (ExitAndGo ());
	}
	IEnumerator ExitAndGo()
	{
		yield return new WaitForSeconds (PlayAgainWaitTime);
		Application.LoadLevel (0);
	}
	public void PlayAgain()
	{
		if (SwipeLevel.instance != null && SwipeLevel.instance.isOff) 
		{
			StartCoroutine (WaitAndPlay ());
		}
	}
	IEnumerator WaitAndPlay()
	{
		yield return new WaitForSeconds (PlayAgainWaitTime);
		resultDisplayRight.SetActive(false);
		resultDisplayWrong.SetActive(false);
		mode = GameMode.Playing;
	}
	public void ListenToVoice()
	{
		if (SwipeLevel.instance != null && SwipeLevel.instance.isOff) 
		{
			Debug.LogWarning ("Play Sound Of " + actualWord);
			EtceteraAndroid.speak (actualWord);
		}
	}
	void ListenVoice()
	{
		Debug.LogWarning ("Play Sound Of " + actualWord);
		EtceteraAndroid.speak (actualWord);
	}
	public void SetStartGame()
	{
		if (mode == GameMode.Started) 
		{
			if (SwipeLevel.instance != null && SwipeLevel.instance.isOff)
				StartCoroutine (StartGame ());
		}
	}
	IEnumerator StartGame()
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
		yield return new WaitForSeconds (1f);
		// From here Update takes over, and a turn of Generate draws the next word.
		SetAnimatorViaCode (true);
		mode = GameMode.Playing;
	}
	void SetAnimatorViaCode(bool isActive)
	{
		foreach (WordHolder w in words) {
			// The Animator sits on each word button's parent, not on the WordHolder itself.
			w.transform.parent.GetComponent<Animator>().enabled = isActive;
		}
	}
	public void SetSkip()
	{
		if (mode == GameMode.Playing) 
		{
			if (SwipeLevel.instance != null && SwipeLevel.instance.isOff)
				StartCoroutine (Skip ());
		}
	}
	IEnumerator Skip()
	{
		yield return new WaitForSeconds (0f);
		// Skipping costs nothing: it only counts toward the ad threshold and asks for a new word
		// through ResetKeyboardWord(true), which also sets Playing.
		if (coinsText != null) 
		{
			skipCount ++;
			StartCoroutine (ResetKeyboardWord(true));
		}
	}
	IEnumerator PlaySnd(AudioSource source,AudioClip clip,float waitDuration)
	{
		yield return new WaitForSeconds (waitDuration);
		source.PlayOneShot (clip);
	}
}
