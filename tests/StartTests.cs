/*
 * Checks the word list of the guess game, and a whole race session driven from a command script
 * through Program.Run.
 */
using System.IO;
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void WordListLoadsThroughGuess()
    {
        Play.Boot(2);
        string[] words = Play.Get<GameController_Guess>().GetTextFromResources("Vocab");
        Assert.True(words.Length >= 20);
        // Words are lowercase, three to eight letters long, and there are at least twenty of them.
        Assert.All(words, w => Assert.Matches("^[a-z]{3,8}$", w));
    }

    [Fact]
    public void SessionDealsASpokenWordOntoTheRaceKeys()
    {
        Play.Boot(0);
        Play.Capture();
        // The script holds one command per line, the same commands Play.Do takes, and show prints
        // the scene.
        Program.Run(new StringReader("wait 5\nclick Play1\nwait 3\nclick Start\nwait 2\nshow\n"));
        var race = GameController_Race.instance;
        Assert.Contains(race.actualWord, race.textAsset);
        Assert.Contains("[speak] " + race.actualWord, Play.Out.ToString());
        string keys = string.Concat(race.alphabets.Select(a => a.GetAlphabetText()));
        // The keys hold each letter at least as often as the word does. For example, "moon" needs
        // two o keys.
        foreach (char c in race.actualWord) Assert.True(keys.Count(k => k == c) >= race.actualWord.Count(k => k == c));
        // The dump must list an Alphabet entry holding the word's first letter.
        Assert.Contains("/Alphabet: " + race.actualWord[0], Play.Out.ToString());
    }
}
