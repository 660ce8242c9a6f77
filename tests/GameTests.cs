/*
 * Plays the three mini-games from start to finish through Play. Each test boots a scene, drives it
 * with typed commands such as click, swipe and wait, then checks three things: the console text
 * captured in Play.Out, the PlayerPrefs values, and the public fields of the game controllers.
 * Words and sounds are counted by matching tags such as "[speak]" in that text, so each count
 * covers everything since the last capture. The StartRace, StartGuess and StartBonus helpers each
 * boot on a new PlayerPrefs file. Sequence recaptures the output before it runs its commands, so
 * it reads only the digits of one playback.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    static int Count(string pattern)
    {
        // Play.Boot calls Capture through Relaunch, so every count starts from zero at each
        // launch.
        return Regex.Matches(Play.Out.ToString(), pattern).Count;
    }

    static void WaitUntil(Func<bool> done)
    {
        // Each pass waits 0.1 s, with at most 200 passes, which is 20 s of game time. The loop
        // stops as soon as the condition holds, and the assert fails the test if the limit came
        // first.
        for (int frame = 0; frame < 200 && !done(); frame++) Play.Do("wait 0.1");
        Assert.True(done());
    }

    static int Paid()
    {
        // A star counts as ten coins, so a total of 10 passes whether a round paid 10 coins or 1
        // star, which matches the popup pattern in the first race test.
        return PlayerPrefs.GetInt("Coins", 0) + 10 * PlayerPrefs.GetInt("Stars", 0);
    }

    /// <summary>Swipes, in order, a key that holds each letter.</summary>
    static void Spell(GameController_Race race, string letters)
    {
        // FindIndex takes the first key that shows the letter. If no key shows it, the index is -1
        // and the command names Key-1.
        foreach (char c in letters)
            Play.Do("swipe Key" + Array.FindIndex(race.alphabets, a => a.GetAlphabetText() == c.ToString()));
    }

    static GameController_Race StartRace()
    {
        Play.Boot(1);
        // The waits give the game time to deal and speak the word before a test reads actualWord.
        Play.Do("wait 1", "click Start", "wait 2");
        return GameController_Race.instance;
    }

    [Fact]
    public void RaceRightWordPaysThenDealsTheNext()
    {
        GameController_Race race = StartRace();
        string word = race.actualWord;
        // The \b keeps a longer word that begins with the dealt word from being counted.
        Assert.Equal(1, Count("\\[speak\\] " + word + "\\b"));
        // There is one active slot per letter of the word.
        Assert.Equal(word.Length, race.placeButtons.Count(p => p.activeSelf));
        Spell(race, word);
        // Letters fill the slots in the order they were swiped.
        Assert.Equal(word, string.Concat(race.placeButtons.Take(word.Length).Select(p => p.GetComponent<AlphabetHolder>().GetAlphabetText())));
        // Five seconds let the game check the word, pay, and deal the next one.
        Play.Do("wait 5");
        Assert.Equal(10, Paid());
        // The daily mission counters get the same payout as the balance.
        Assert.Equal(10, PlayerPrefs.GetInt("TempDailyCoins", 0) + 10 * PlayerPrefs.GetInt("TempDailyStars", 0));
        Assert.Matches("^You Have Got (10 Coins|1 Stars)$", Play.Popup());
        Assert.Equal(GameController_Race.GameMode.Playing, race.mode);
        // The second speak belongs to the newly dealt word.
        Assert.Equal(2, Count("\\[speak\\]"));
        string keys = string.Concat(race.alphabets.Select(a => a.GetAlphabetText()));
        // On the fresh deal, swiping slot 0 must leave every key as it was.
        Play.Do("swipe Slot#0");
        Assert.Equal(keys, string.Concat(race.alphabets.Select(a => a.GetAlphabetText())));
        // Listen speaks once more, and Exit loads the menu after about a second.
        Play.Do("click Listen", "click Exit", "wait 1.1");
        Assert.Equal(3, Count("\\[speak\\]"));
        Assert.NotNull(Play.Get<GameMenu>());
    }

    [Fact]
    public void RaceEmptiedSlotIsRefilledFirstAndAWrongWordWaitsForPlayAgain()
    {
        GameController_Race race = StartRace();
        string word = race.actualWord;
        Spell(race, word.Substring(0, 2));
        // Picks a replacement letter that is neither empty nor the word's first letter. Keys
        // already used read "", so they are skipped.
        string first = race.alphabets.Select(a => a.GetAlphabetText()).First(l => l != "" && l != word[0].ToString());
        // sourceIndex is the key the slot's letter was taken from.
        int source = race.placeButtons[0].GetComponent<AlphabetHolder>().sourceIndex;
        Play.Do("swipe Slot#0");
        // Emptying slot 0 leaves a space at that position in userWord, while the second letter
        // stays put.
        Assert.Equal(" " + word[1], race.userWord);
        // The removed letter goes back onto the key it came from.
        Assert.Equal(word[0].ToString(), race.alphabets[source].GetAlphabetText());
        Spell(race, first);
        // The next letter fills the emptied slot 0, not slot 2.
        Assert.Equal(first + word[1], race.userWord);
        // Slot 2 is still empty, which sourceIndex shows as -1.
        Assert.Equal(-1, race.placeButtons[2].GetComponent<AlphabetHolder>().sourceIndex);
        // Fills the rest with any non-empty key. The word is wrong because slot 0 holds a letter
        // different from word[0].
        for (int slot = 2; slot < word.Length; slot++)
            Play.Do("swipe Key" + Array.FindIndex(race.alphabets, a => a.GetAlphabetText() != ""));
        Play.Do("wait 1");
        Assert.True(Play.Active("WrongPanel"));
        Assert.Equal(0, Paid());
        // PlayAgain hides the panel and deals a new word, which is the second speak.
        Play.Do("click PlayAgain", "wait 2");
        Assert.False(Play.Active("WrongPanel"));
        Assert.NotEqual("", race.actualWord);
        Assert.Equal(2, Count("\\[speak\\]"));
    }

    [Fact]
    public void RaceTimeoutSkipAndAdCounters()
    {
        GameController_Race race = StartRace();
        // Twenty-five seconds with no input let the timer run out.
        Play.Do("wait 25");
        Assert.True(Play.Active("WrongPanel"));
        Assert.Equal(1, Count("Timer Finished"));
        Assert.Equal(1, Count("\\[sound\\] glassBreak"));
        Assert.Equal(1, race.wrongCount);
        // Setting wrongCount to 5 before PlayAgain should lead to exactly one interstitial.
        race.wrongCount = 5;
        Play.Do("click PlayAgain", "wait 2");
        Assert.Equal(1, Count("interstitial shown"));
        race.rightCount = 10;
        // Every Skip deals and speaks, even two in a row with no wait between them. The count is 1
        // at start, plus 1 after PlayAgain, plus 4 skips, which gives the 6 checked below.
        Play.Do("click Skip", "click Skip", "wait 1", "click Skip", "click Skip", "wait 1");
        // Of those four skips, the test expects only one to show an interstitial, and rightCount
        // to end at 0.
        Assert.Equal(2, Count("interstitial shown"));
        Assert.Equal(0, race.rightCount);
        Assert.Equal(6, Count("\\[speak\\]"));
        // A fifth skip brings a third interstitial.
        Play.Do("click Skip", "wait 1");
        Assert.Equal(3, Count("interstitial shown"));
    }

    [Fact]
    public void ButtonsWaitWhileASwipeIsOn()
    {
        GameController_Race race = StartRace();
        string word = race.actualWord;
        // pointerDown stands for a swipe in progress, and the buttons clicked during it must do
        // nothing.
        Engine.pointerDown = true;
        Play.Do("wait 0.1", "click Skip", "click PlayAgain", "click Listen", "wait 0.5");
        // The word is unchanged and nothing more was spoken.
        Assert.Equal(word, race.actualWord);
        Assert.Equal(1, Count("\\[speak\\]"));
        // Once the pointer is up, Skip deals and speaks again.
        Engine.pointerUp = true;
        Play.Do("wait 0.1", "click Skip", "wait 1");
        Assert.Equal(2, Count("\\[speak\\]"));
    }

    static GameController_Guess StartGuess()
    {
        Play.Boot(2);
        Play.Do("wait 1", "click Start", "wait 2");
        return Play.Get<GameController_Guess>();
    }

    [Fact]
    public void GuessSpokenWordIsRightAnotherIsWrong()
    {
        GameController_Guess guess = StartGuess();
        Assert.Equal(1, Count("\\[speak\\] " + guess.actualWord + "\\b"));
        // Swipes the card that shows the spoken word, then waits for the payout and the next deal.
        Play.Do("swipe Word" + Array.FindIndex(guess.words, w => w.GetWordText() == guess.actualWord), "wait 5");
        Assert.Equal(10, Paid());
        Assert.Equal(GameController_Guess.GameMode.Playing, guess.mode);
        Assert.Equal(2, Count("\\[speak\\]"));
        // Any card other than the spoken word brings up the wrong panel within half a second.
        Play.Do("swipe Word" + Array.FindIndex(guess.words, w => w.GetWordText() != guess.actualWord), "wait 0.5");
        Assert.True(Play.Active("WrongPanel"));
        Play.Do("click PlayAgain", "wait 1.5");
        Assert.False(Play.Active("WrongPanel"));
        // Five seconds idle after PlayAgain run out the timer, and the earlier payout of 10 stays
        // as it was.
        Play.Do("wait 5");
        Assert.True(Play.Active("WrongPanel"));
        Assert.Equal(1, Count("Timer Finished"));
        Assert.Equal(10, Paid());
    }

    [Fact]
    public void GuessSkipListenAndExit()
    {
        GameController_Guess guess = StartGuess();
        Play.Do("click Skip", "wait 0.5");
        Assert.Equal(2, Count("\\[speak\\]"));
        // The spoken word is on one of the first two cards.
        Assert.Contains(guess.actualWord, guess.words.Take(2).Select(w => w.GetWordText()));
        Play.Do("click Listen");
        // Listen speaks the current word as the last output.
        Assert.EndsWith("[speak] " + guess.actualWord, Play.Out.ToString().Trim());
        Play.Do("click Exit", "wait 1.1");
        Assert.NotNull(Play.Get<GameMenu>());
    }

    /// <summary>The digits spoken after the commands, until the game waits for the player again.</summary>
    static int[] Sequence(GameController_Bonus bonus, params string[] commands)
    {
        // Recapturing keeps digits from earlier playbacks out of the result.
        Play.Capture();
        Play.Do(commands);
        // Waits for the playback to begin, because the mode leaves Playing, then for it to end,
        // because the mode returns.
        WaitUntil(() => bonus.mode != GameController_Bonus.GameMode.Playing);
        WaitUntil(() => bonus.mode == GameController_Bonus.GameMode.Playing);
        // Only a single digit right after "[speak] " is taken.
        return Regex.Matches(Play.Out.ToString(), "\\[speak\\] (\\d)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    static GameController_Bonus StartBonus(int coins)
    {
        // The setup sets the coin balance before the launch.
        Play.Boot(3, () => PlayerPrefs.SetInt("Coins", coins));
        Play.Do("click Replay", "wait 1");
        return Play.Get<GameController_Bonus>();
    }

    [Fact]
    public void BonusSequencesPayThenTheLevelGoesUp()
    {
        GameController_Bonus bonus = StartBonus(0);
        for (int round = 1; round <= 5; round++)
        {
            int[] digits = round == 1 ? Sequence(bonus, "click Start") : Sequence(bonus);
            Assert.Equal(4, digits.Length);
            foreach (int d in digits) Play.Do("click Cell" + d);
            // An extra click on the first cell after a complete answer must not print the refusal
            // text.
            Play.Do("click Cell" + digits[0]);
            Assert.DoesNotContain("cannot do that", Play.Out.ToString());
            // Each round pays 5 coins, so after five rounds the balance is 25.
            Assert.Equal(5 * round, PlayerPrefs.GetInt("Coins", 0));
        }
        Assert.Equal(25, PlayerPrefs.GetInt("TempDailyCoins", 0));
        // After 4.1 s the popup reports the level, and the next sequence is one digit longer.
        Play.Do("wait 4.1");
        Assert.Equal("Level 3 Completed", Play.Popup());
        Assert.Equal(5, Sequence(bonus).Length);
        Assert.Contains("interstitial shown", Play.Out.ToString());
    }

    [Fact]
    public void BonusWrongCellGoesBackToLevelOne()
    {
        GameController_Bonus bonus = StartBonus(0);
        int[] digits = Sequence(bonus, "click Start");
        // This gives a cell in 1 to 9 that differs from digits[0]. For example, 9 becomes 1 and 3
        // becomes 4.
        Play.Do("click Cell" + (digits[0] % 9 + 1), "wait 0.2");
        Assert.True(Play.Active("WrongPanel"));
        Assert.Equal(1, bonus.levelNumber);
        // Replay and a cell click while the wrong panel is up must not print the refusal text.
        Play.Do("click Replay", "wait 0.5", "click Cell1");
        Assert.DoesNotContain("cannot do that", Play.Out.ToString());
        // PlayAgain restarts at two digits.
        Assert.Equal(2, Sequence(bonus, "click PlayAgain").Length);
        Assert.False(Play.Active("WrongPanel"));
    }

    [Fact]
    public void BonusReplayCostsFiveCoinsWhenHeld()
    {
        GameController_Bonus bonus = StartBonus(7);
        // A Replay during the first playback still gives four digits and costs nothing, so the
        // balance stays at 7.
        int[] digits = Sequence(bonus, "click Start", "wait 2", "click Replay");
        Assert.Equal(4, digits.Length);
        Assert.Equal(7, PlayerPrefs.GetInt("Coins", 0));
        Play.Do("click Cell" + digits[0]);
        // After one correct cell, Replay plays the same digits again and costs 5, taking 7 down to
        // 2.
        Assert.Equal(digits, Sequence(bonus, "click Replay"));
        Assert.Equal(2, PlayerPrefs.GetInt("Coins", 0));
        // With 2 coins, Replay speaks only the digits after the first and charges nothing.
        Assert.Equal(digits.Skip(1), Sequence(bonus, "click Replay"));
        Assert.Equal(2, PlayerPrefs.GetInt("Coins", 0));
        Play.Do("click Listen");
        // Listen speaks the last digit of the sequence.
        Assert.Contains("[speak] " + digits[3], Play.Out.ToString());
        // Menu takes between 1.8 s and 2 s to load the GameMenu.
        Play.Do("click Menu", "wait 1.8");
        Assert.Null(Play.Get<GameMenu>());
        Play.Do("wait 0.2");
        Assert.NotNull(Play.Get<GameMenu>());
    }
}
