using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Rounds played in this process on the player's scenes, the circles put straight in front of
/// each coming ball, so that what follows the blocks can be checked.
/// </summary>
public class PlayTests
{
    static PlayTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
        Scenes.Register();
        // What Title leaves to the later scenes: the banner and the kept music sources.
        Title.bannerView = new BannerView("test", new AdSize(360, 50), AdPosition.Bottom);
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<AudioSource>();
        UnityEngine.Object.DontDestroyOnLoad(music);
    }

    /// <summary>
    /// Plays the round until it clears or ends: each ball is met by its own colour's circle (or
    /// the other one, wrongColour), each item is taken or, within reach, dodged.
    /// </summary>
    static void Play(int round, bool takeItems, bool wrongColour = false)
    {
        TutorialSelect.round = round;
        TutorialGameManager.isClear = false;
        InGameManager.isGameOver = false;
        Engine.Load("TutorialMode");
        for (int i = 0; i < 60 * 120 && !InGameManager.isGameOver && !TutorialGameManager.isClear; i++)
        {
            Ball[] coming = UnityEngine.Object.FindObjectsOfType<Ball>().Where(b => b.transform.position.magnitude > 1).OrderBy(b => b.transform.position.magnitude).ToArray();
            Ball item = coming.FirstOrDefault(b => IsItem(b) && b.transform.position.magnitude < 2.2f);
            Ball next = coming.FirstOrDefault(b => takeItems || !IsItem(b));
            if (InGameManager.canMove && (next != null || item != null))
            {
                Vector3 way = next == null || !takeItems && item != null ? new Vector3(-item.transform.position.y, item.transform.position.x, 0) : next.transform.position;
                bool red = next != null && next.GetComponent<Image>().color.r == 1 != wrongColour;
                GameObject.Find(red ? "CircleR" : "CircleB").transform.position = way * (1.5f / way.magnitude);
                GameObject.Find(red ? "CircleB" : "CircleR").transform.position = way * (-1.5f / way.magnitude);
            }
            Engine.Frame();
        }
        Engine.Frame();
    }

    static bool IsItem(Ball ball)
    {
        return Array.IndexOf(TutorialXML.kinds, ball.kind) >= 7;
    }

    static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        for (int i = 0; i < 600 && Engine.sceneName != "TutorialSelect"; i++)
            Engine.Frame();
        Engine.Frame();
    }

    [Fact]
    public void BlockingEveryBallClearsTheLastMonthAndNextGoesBackToSelectWithOneAllClearEvent()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Play(68, true);
            Assert.True(TutorialGameManager.isClear);
            Assert.Equal(15, InGameManager.score);
            Assert.Equal(68, PlayerPrefs.GetInt("clearRound"));
            Click("Again");
            Assert.Equal("coming\nsoon", GameObject.Find("TutorialText").GetComponent<Text>().text);

            Play(68, true);
            Click("Exit");
            Assert.Equal("TutorialSelect", Engine.sceneName);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Single(log.ToString().Split('\n'), l => l == "analytics: retention appTutorial_AllClear");
    }

    [Fact]
    public void AScoredMonthEndsUnderItsTargetAndClearsAtIt()
    {
        Play(23, false);
        Assert.True(InGameManager.isGameOver);
        Assert.Equal(4, InGameManager.score);

        Play(23, true);
        Assert.True(TutorialGameManager.isClear);
        Assert.Equal(9, InGameManager.score);
    }

    [Fact]
    public void ABallOnTheOtherColoursCircleEndsTheRound()
    {
        Play(2, true, true);
        Assert.True(InGameManager.isGameOver);
        Assert.Equal(0, InGameManager.score);
        Assert.Equal("again", GameObject.Find("Again").GetComponent<Image>().sprite.name);
    }

    /// <summary>
    /// Lost, cleared or ended in the endless mode, the result panel fades in once, over about a
    /// second: half a second on, it is half shown and takes no input yet.
    /// </summary>
    [Fact]
    public void TheResultPanelFadesInOnceOverASecond()
    {
        void HalfASecondOn()
        {
            for (int i = 0; i < 30; i++)
                Engine.Frame();
            CanvasGroup result = GameObject.Find("Result").GetComponent<CanvasGroup>();
            Assert.InRange(result.alpha, 0.4f, 0.6f);
            Assert.False(result.interactable);
        }

        Play(2, true, true);
        HalfASecondOn();
        Play(2, true);
        HalfASecondOn();
        Engine.Load("InfiniteMode");
        Engine.Frame();
        InGameManager.isGameOver = true;
        HalfASecondOn();
    }

    [Fact]
    public void InfiniteModeSendsTheFirstItemWhoseMultipleTheScoreIs()
    {
        foreach ((int score, string item) in new[] { (72, "scoreup"), (48, "size"), (28, "shield"), (34, "nuclear"), (0, null) })
        {
            Engine.Load("InfiniteMode");
            Engine.Frame();
            InGameManager.score = score;
            Engine.Frame();
            Assert.Equal(item, UnityEngine.Object.FindObjectsOfType<Ball>().Select(b => b.kind).SingleOrDefault(k => Array.IndexOf(TutorialXML.kinds, k) >= 7));
        }
    }
}
