/*
 * Plays each of the five level modes from a fresh start into a Level scene. Every pick presses a
 * balloon at its click moment and waits out its flight. Each test then checks the scene and
 * GameState. Balloons are told apart by clone name, label text or scale, with the clock widget
 * left out. Other tests cover wrong picks, the pause menu, Results and EndGame, and the hint, all
 * leaning on Start to reset GameState's statics before each test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The five modes, wrong picks, pause, results and the hint, played through the example host.</summary>
public class LevelTests
{
    /// <summary>
    /// In a Level scene the clock clone is the pause widget, so leaving it out leaves only the
    /// balloons.
    /// </summary>
    private static List<GameObject> Balloons()
    {
        return Widgets().Where(w => w.name != "Clock(Clone)").ToList();
    }

    /// <summary>
    /// First throws when no balloon carries that label.
    /// </summary>
    private static GameObject Numbered(int number)
    {
        return Balloons().First(b => Label(b) == number.ToString());
    }

    /// <summary>Picks every balloon of the colour shown, then waits for the Results scene.</summary>
    private static void PlayColori()
    {
        // The list of matching clones is taken once, before any pick, so picking cannot disturb
        // the loop.
        foreach (GameObject b in Widgets(GameState.currImage.name + "(Clone)"))
            Pick(b);
        Do("wait 1");
        Assert.Equal("Results", GameState.actualScene);
    }

    /// <summary>
    /// Yields the star objects present, full stars listed first; for example Star1, Star2,
    /// WhiteStar3 means two stars earned.
    /// </summary>
    private static string[] Stars()
    {
        return new[] { "Star1", "Star2", "Star3", "WhiteStar1", "WhiteStar2", "WhiteStar3" }.Where(s => Host.Find(s) != null).ToArray();
    }

    [Fact]
    public void ColoriPicksTheShownColourAndLeavesTheOthers()
    {
        Level(1);
        PlayColori();
        // The third Results widget moves on, raising levelNumber from 0 to 1.
        Press(Widgets()[2]);
        Assert.Equal(1, GameState.levelNumber);
        // The next level also draws balloons of other colours, so picking only the shown colour is
        // a real choice.
        GameObject[] others = Balloons().Where(b => b.name != GameState.currImage.name + "(Clone)").ToArray();
        Assert.NotEmpty(others);
        PlayColori();
        // Three points rather than six shows the score counts only the current level.
        Assert.Equal(3, GameState.player1Points);
    }

    [Fact]
    public void NumeriPicksTheNumbersInOrder()
    {
        Level(2);
        // Labels 1 to 3 must be picked in that order; each right pick adds one point.
        for (int i = 1; i <= 3; i++)
            Pick(Numbered(i));
        Do("wait 1");
        Assert.Equal(("Results", 3), (GameState.actualScene, GameState.player1Points));
    }

    [Fact]
    public void ParoleSpellsThePicturedWord()
    {
        Level(3);
        string word = GameState.currImage.name;
        // One balloon is picked per letter, in the word's order, so a three-letter word gives
        // three points.
        Assert.Equal(3, word.Length);
        foreach (char letter in word)
            Pick(Balloons().First(b => Label(b) == letter.ToString()));
        Do("wait 1");
        Assert.Equal(("Results", 3), (GameState.actualScene, GameState.player1Points));
    }

    [Fact]
    public void DimensioniPicksBySizeInTheOrderDrawn()
    {
        Level(4);
        // Exactly one direction marker exists, and it says whether to pick by ascending or
        // descending scale.
        bool up = Host.Find("SmallToBig1") != null;
        Assert.NotEqual(up, Host.Find("BigToSmall1") != null);
        IEnumerable<GameObject> bySize = Balloons().OrderBy(b => b.transform.localScale.x);
        // ToList fixes the order before any pick.
        foreach (GameObject b in (up ? bySize : bySize.Reverse()).ToList())
            Pick(b);
        Do("wait 1");
        Assert.Equal(("Results", 2), (GameState.actualScene, GameState.player1Points));
    }

    [Fact]
    public void SequenzeColoriFollowsTheShownColour()
    {
        Level(5);
        for (int i = 0; i < 3; i++)
        {
            string colour = GameState.currImage.name;
            Pick(Widgets(colour + "(Clone)")[0]);
            // After each right pick the shown colour changes, except after the third, which ends
            // the level.
            if (i < 2) Assert.NotEqual(colour, GameState.currImage.name);
        }
        Do("wait 1");
        Assert.Equal(("Results", 3), (GameState.actualScene, GameState.player1Points));
    }

    [Fact]
    public void AWrongPickBouncesBackFloatsAgainAndCostsAPoint()
    {
        Level(2);
        GameObject two = Numbered(2);
        Vector3 from = two.transform.position;
        // Balloon 2 pressed before 1 is wrong and costs a point, taking the score to -1.
        Press(two);
        Assert.Equal(-1, GameState.player1Points);
        output.GetStringBuilder().Clear();
        // A space press with no widget at its click moment writes this error to the console.
        Do("space");
        Assert.Contains("Gnomon click error on scene: Level", output.ToString());
        float lift = two.GetComponent<Rigidbody2D>().velocity.y;
        // After 3.1 seconds the balloon is back at its starting x and y and has a new vertical
        // velocity, so it floats again.
        Do("wait 3.1");
        Assert.Equal((from.x, from.y), (two.transform.position.x, two.transform.position.y));
        Assert.NotEqual(lift, two.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Contains(two, Balloons());
        Pick(Numbered(1));
        // The right pick of 1 brings -1 back to 0.
        Assert.Equal(0, GameState.player1Points);
    }

    /// <summary>Pause, Continue, Restart and Back, on a Parole level: the pause widget is the level's one clock.</summary>
    [Fact]
    public void PauseContinuesRestartsOrGoesBack()
    {
        Level(3);
        string word = GameState.currImage.name;
        Pick(Balloons().First(b => Label(b) == word.Substring(0, 1)));
        List<GameObject> left = Balloons();
        // The pause canvas replaces the game canvas with four widgets: Back is index 0, Continue 2
        // and Restart 3, in creation order.
        Press(Widgets("Clock(Clone)")[0]);
        Assert.Equal((null, true), (Host.Find("CanvasGame"), Host.Find("CanvasPause") != null));
        Assert.Equal(4, Widgets().Count);

        // Continue leaves the remaining balloons exactly as they were.
        Press(Widgets()[2]);
        Assert.Equal(left, Balloons());
        Press(Balloons().First(b => Label(b) == word.Substring(1, 1)));
        output.GetStringBuilder().Clear();
        // A space press during the flight finds no click moment and logs an error; the two right
        // letters still score 2.
        Do("space", "wait 2.1");
        Assert.Contains("Gnomon click error", output.ToString());
        Assert.Equal(2, GameState.player1Points);

        Press(Widgets("Clock(Clone)")[0]);
        // Restart keeps the same word, resets the points to 0 and brings all three balloons back.
        Press(Widgets()[3]);
        Assert.Equal((word, 0, 3), (GameState.currImage.name, GameState.player1Points, Balloons().Count));

        Pick(Balloons().First(b => Label(b) == word.Substring(0, 1)));
        Press(Widgets("Clock(Clone)")[0]);
        // Back leaves the level for GameMode with levelNumber and points at 0.
        Press(Widgets()[0]);
        Assert.Equal((0, 0), (GameState.levelNumber, GameState.player1Points));
        Assert.NotNull(Host.Find("GameMode"));
    }

    [Fact]
    public void ResultsScoreWithStarsAndLeadOnToEndGame()
    {
        Level(1);
        PlayColori();
        // A perfect level earns three full stars.
        Assert.Equal(new[] { "Star1", "Star2", "Star3" }, Stars());
        Assert.Contains("Livello 1 completato", Host.Find("Result").GetComponent<UnityEngine.UI.Text>().text);
        Press(Widgets()[2]);
        // One wrong colour before a full round costs the third star.
        Pick(Balloons().First(b => b.name != GameState.currImage.name + "(Clone)"));
        Do("wait 1");
        PlayColori();
        Assert.Equal(new[] { "Star1", "Star2", "WhiteStar3" }, Stars());
        // The fourth Results widget replays: levelNumber stays 1 and the points restart.
        Press(Widgets()[3]);
        Assert.Equal((1, 0), (GameState.levelNumber, GameState.player1Points));
        // Four more levels moved on through the third widget lead to EndGame.
        for (int level = 1; level < 5; level++)
        {
            PlayColori();
            Press(Widgets()[2]);
        }
        Assert.NotNull(Host.Find("EndGame"));
        Press(Widgets()[0]);
        Assert.NotNull(Host.Find("GameMode"));
    }

    [Fact]
    public void TheHintEnlargesTheShownTargetWhileTheMouseIsOverIt()
    {
        Level(1);
        Transform shown = GameState.currImage.transform;
        Vector3 position = shown.position;
        // Hovering doubles the shown target's scale and lowers it by 50; leaving restores scale 1
        // and the starting height.
        Do("call Hint OnMouseEnter");
        Assert.Equal((2f, position.y - 50f), (shown.localScale.x, shown.position.y));
        Do("call Hint OnMouseExit");
        Assert.Equal((1f, position.y), (shown.localScale.x, shown.position.y));
    }
}
