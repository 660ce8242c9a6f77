/*
 * Runs a memory game on a grid of buttons: a random sequence of digits is flashed and spoken, then
 * the player must press the buttons in the same order. Update drives the show phase through the
 * mode field: Showing starts GetNumber, which flashes one digit, queues it in both digits and
 * digitsReplay, and sets Showing again until the sequence is full, then Playing. Each click
 * dequeues from digits and compares. A completed sequence awards coins and runs CheckResult, which
 * may raise the level before the next round, while a miss resets progress and ends the game. Coins
 * and stars carry over through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
public class GameController_Bonus : MonoBehaviour
{
	public enum GameMode
	{
		/// <summary>
		/// Update acts only on Showing and Replay; Not_Showing and Not_Replay hold the state while
		/// a coroutine is mid-step so Update does not start a second one, and only Playing accepts
		/// grid clicks.
		/// </summary>
		Started,Showing,Not_Showing, Playing,Not_Replay,Replay,Paused,EndResult,Quit
	}
	public GameMode mode;
	
	public GameObject startPanel;
	
	/// <summary>
	/// Expected answers, consumed one per click; digitsReplay holds a second copy that replay
	/// drains and rebuilds.
	/// </summary>
	Queue<int> digits = new Queue<int>();
	Queue<int> digitsReplay = new Queue<int>();
	
	int currentNumber;
	
	public Text coinsText;
	public Text starsText;
	public GameObject resultDisplayRight;
	public GameObject resultDisplayWrong;
	public AudioSource buttonAudioSource;
	public AudioClip buttonClip;
	public AudioClip wrongAnswerClip;
	public AudioClip rightAnswerClip;
	public GameObject levelUp;
	
	int totalCoins;
	int totalStars;
	
	
	public float PlayAgainWaitTime = 1f;

	/// <summary>
	/// A round is levelNumber + 1 digits long, so the default of 3 shows four digits per round.
	/// </summary>
	public int levelNumber = 3;
	public int endLevelNumber = 8;

	/// <summary>
	/// Counts rounds within the level; GetNumber adds one after each shown sequence, and
	/// CheckResult levels up once it passes 5.
	/// </summary>
	public int countInLevelTimes = 1;
	public int digitCount = 1;
	
	public GameObject[] gridButtons;
	
	void Start ()
	{
		EtceteraAndroid.initTTS ();

		int i = 1;
		foreach (GameObject g in gridButtons) 
		{
			// Per-iteration copy for the closure, since i is shared by the whole loop; the indices
			// passed to the callbacks are 1-based.
			int tempIndex = i;
			if (g.GetComponent<Button>() == null)
			{
				g.AddComponent<Button>().onClick.AddListener(()=>{
					GetGridButtonClickedEventCallback(tempIndex);
				});
				Button button = g.GetComponent<Button>();
				var colors = button.colors;
				colors.pressedColor = Color.red;
				button.colors = colors;
			}
			else
			{
				g.GetComponent<Button>().onClick.AddListener(()=>{
					GetGridButtonClickedEventCallback(tempIndex);
				});
				Button button = g.GetComponent<Button>();
				var colors = button.colors;
				colors.pressedColor = Color.red;
				button.colors = colors;
			}
			i++;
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
				
				// index is 1-based, matching the indices the click listeners pass.
				gridButtons[index-1].GetComponent<Image>().color = SwipeLevel.instance.color;
				SwipeLevel.instance.currentButton = gridButtons[index-1].GetComponent<RectTransform>();
			}
		}
	}
	IEnumerator PanelStart()
	{
		yield return new WaitForSeconds (1f);
		startPanel.gameObject.SetActive (true);
	}
	void Update ()
	{
		if (mode == GameMode.Showing) 
		{
			mode = GameMode.Not_Showing;
			StartCoroutine(GetNumber());
		} 
		else if (mode == GameMode.Replay) 
		{
			StartCoroutine(ReplayWork());
		}
	}
	IEnumerator ReplayWork()
	{
		// Started once per frame while mode is Replay; each branch changes the mode before its
		// first yield, so Update does not start another copy mid-step. When drained, digitsReplay
		// is rebuilt from the digits still awaiting an answer and play resumes.
		if (digitsReplay.Count <= 0) 
		{
			digitsReplay = new Queue<int>(digits);
			mode = GameMode.Playing;
			yield return null;
		}
		else
		{
			currentNumber = digitsReplay.Dequeue ();
			mode = GameMode.Not_Replay;
			ListenVoice ();
			yield return StartCoroutine (AnimateButtons(currentNumber));
			mode = GameMode.Replay;
		}
	}
	IEnumerator GetNumber()
	{
		yield return new WaitForSeconds (0f);
		// Example: levelNumber 3 allows digitCount 1 through 4, so four digits are shown before
		// the else branch hands control to the player.
		if (digitCount <= levelNumber+1) 
		{
			// The integer Random.Range excludes its upper bound, so digits run from 1 to 8 and
			// gridButtons needs at least eight entries.
			int rnd = Random.Range(1,9);
			currentNumber = rnd;
			
			ListenVoice ();
			yield return StartCoroutine(AnimateButtons(rnd));
			digits.Enqueue(rnd);
			digitsReplay.Enqueue(rnd);
			digitCount++;
			
			// Setting Showing again makes the next Update call GetNumber for the following digit.
			mode = GameMode.Showing;
		}
		else
		{
			digitCount = 1;
			countInLevelTimes++;
			yield return new WaitForSeconds(0.01f);
			mode = GameMode.Playing;
		}
	}
	IEnumerator AnimateButtons(int rnd)
	{
		yield return new WaitForSeconds (0f);
		gridButtons [rnd - 1].GetComponent<Image> ().color = Color.red;
		yield return new WaitForSeconds (PlayAgainWaitTime);
		gridButtons [rnd - 1].GetComponent<Image> ().color = Color.white;
	}
	IEnumerator CheckResult()
	{
		// A countInLevelTimes of 0 is how WaitAndPlay skips this coin popup.
		if (levelUp != null && countInLevelTimes != 0) 
		{
			StartCoroutine (PlaySnd (buttonAudioSource, rightAnswerClip, 0f));
			levelUp.gameObject.SetActive(false);
			levelUp.gameObject.SetActive(true);
			levelUp.transform.FindChild("Text").GetComponent<Text>().text = "You Have Got 5 Coins";
			yield return new WaitForSeconds(2f);
			levelUp.gameObject.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(1);
		digits.Clear ();
		// Example: rounds start at 1 and GetNumber adds one per round, so the value reaches 6
		// after the fifth completed round and the level advances.
		if (countInLevelTimes > 5) 
		{
			levelNumber ++;
			countInLevelTimes = 1;
			if (levelUp != null) 
			{
				StartCoroutine (PlaySnd (buttonAudioSource, rightAnswerClip, 0f));
				levelUp.gameObject.SetActive(false);
				levelUp.gameObject.SetActive(true);
				levelUp.transform.FindChild("Text").GetComponent<Text>().text = "Level "+(levelNumber-1)+" Completed";
				yield return new WaitForSeconds(2f);
				levelUp.gameObject.GetComponent<Animator>().SetTrigger("Close");
				yield return new WaitForSeconds(1f);
			}
			if(levelNumber > endLevelNumber)
				mode = GameMode.EndResult;
			else
				mode = GameMode.Showing;
			
			if (GoogleAds.instance != null)
				GoogleAds.instance.ShowInterestial ();
		}
		else
			mode = GameMode.Showing;
	}
	public void GetGridButtonClickedEventCallback(int index)
	{
		if (mode == GameMode.Playing) 
		{
			ClickGridButton(index);
		}
	}
	void ClickGridButton(int index)
	{
		// Speaks the expected digit rather than the pressed one. A correct press that leaves
		// digits non-empty changes nothing else and waits for the next press.
		currentNumber = digits.Dequeue ();
		ListenVoice ();
		if (index == currentNumber) 
		{
			if (digits.Count <= 0) 
			{
				// Leaves Playing, so clicks and Replay wait until CheckResult sets the next mode.
				mode = GameMode.Paused;
				if (coinsText != null)
				{
					totalCoins+=5;
					// TempDailyCoins is a running tally kept beside the total; a negative stored
					// value is treated as zero before 5 is added.
					int tempCoins = PlayerPrefs.GetInt("TempDailyCoins", 0);
					if(tempCoins<0)
					{
						tempCoins = 0;
					}
					tempCoins+=5;
					PlayerPrefs.SetInt("TempDailyCoins", tempCoins);
					PlayerPrefs.SetString("Daily", System.DateTime.Now.ToString());
					coinsText.text = totalCoins.ToString("0000");
					PlayerPrefs.SetInt("Coins", totalCoins);
				}
				StartCoroutine (GetResultsToShow(true));
			}
		} 
		else 
		{
			StartCoroutine (GetResultsToShow(false));
			// A wrong press resets the level and round counters and sets EndResult, so no further
			// clicks are taken until PlayAgain.
			levelNumber = 1;
			countInLevelTimes = 1;
			digitCount = 1;
			mode = GameMode.EndResult;
		}
	}
	IEnumerator GetResultsToShow(bool isRight)
	{
		yield return new WaitForSeconds (0f);
		// The right-answer path runs CheckResult only when resultDisplayRight is assigned; without
		// it, mode stays Paused.
		if (resultDisplayRight != null && isRight == true) 
		{
			yield return StartCoroutine(CheckResult());
			digits.Clear ();
			digitsReplay.Clear ();
		}
		else if (resultDisplayWrong != null && isRight == false) 
		{
			StartCoroutine (PlaySnd (buttonAudioSource, wrongAnswerClip, 0f));
			resultDisplayWrong.SetActive(true);
			digits.Clear ();
			digitsReplay.Clear ();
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
	public void Replay()
	{
		if(mode == GameMode.Playing && SwipeLevel.instance != null && SwipeLevel.instance.isOff)
		{
			StartCoroutine (PlaySnd (buttonAudioSource, buttonClip, 0f));
			
			// Replay costs 5 coins when at least that many are held, but it still proceeds when
			// the player has fewer.
			if (coinsText != null && totalCoins >= 5) 
			{
				totalCoins-=5;
				coinsText.text = totalCoins.ToString("0000");
				PlayerPrefs.SetInt("Coins", totalCoins);
			}
			mode = GameMode.Replay;
		}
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
		// Zero skips CheckResult's coin popup and, not being above 5, sends play straight back to
		// Showing; the counter is set back to 1 afterward.
		countInLevelTimes = 0;
		yield return StartCoroutine(CheckResult());
		countInLevelTimes = 1;
	}
	public void ListenToVoice()
	{
		if (SwipeLevel.instance != null && SwipeLevel.instance.isOff) 
		{
			Debug.LogWarning ("Play Sound Of " + currentNumber);
			// Appending string.Empty turns the number into text for the speech call.
			EtceteraAndroid.speak (currentNumber + string.Empty);
		}
	}
	void ListenVoice()
	{
		Debug.LogWarning ("Play Sound Of " + currentNumber);
		EtceteraAndroid.speak (currentNumber + string.Empty);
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
			// Starting totals come from PlayerPrefs, so coins and stars carry over between
			// sessions.
			totalCoins = PlayerPrefs.GetInt("Coins", 0);
			coinsText.text = totalCoins.ToString("0000");
			totalStars = PlayerPrefs.GetInt("Stars", 0);
			starsText.text = totalStars.ToString("0000");
		}
		yield return new WaitForSeconds (1f);
		mode = GameMode.Showing;
	}
	IEnumerator PlaySnd(AudioSource source,AudioClip clip,float waitDuration)
	{
		yield return new WaitForSeconds (waitDuration);
		source.PlayOneShot (clip);
	}
	public void LoadLevelAccordingToNumber(int levelNumber)
	{
		StartCoroutine (LoadLevelWait (levelNumber));
	}
	
	/// <summary>
	/// levelNumber here is the scene index parameter, which hides the field of the same name.
	/// </summary>
	IEnumerator LoadLevelWait(int levelNumber)
	{
		yield return new WaitForSeconds(2f);
		Application.LoadLevel(levelNumber);
	}
}
