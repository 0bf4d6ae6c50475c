/*
 * Drives the game through Session, one script of user commands per job, and checks what comes out.
 * A Session starts from settings lines in the key, tab, value form of the PlayerPrefs file and
 * from a score board that Add fills. Play runs commands such as wait, show, click, type, slide,
 * key and hold and returns the console output, where each command is echoed after "> ".
 * Session.Shows picks the snapshots out of that output and Session.Of reads one named item from a
 * snapshot, while Board and Prefs give the stored scores and settings afterwards.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, each through the player as a user runs it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Counts literal matches: Regex.Escape stops characters in text from acting as pattern syntax,
    /// so "/add/Bob/" appearing in two upload lines gives 2.
    /// </summary>
    static int Count(string output, string text)
    {
        return Regex.Matches(output, Regex.Escape(text)).Count;
    }

    [Fact]
    public void SplashUploadsABetterLocalScoreThenDownloadsAndOpensTitle()
    {
        using Session session = new Session("username\tBob", "highscore\t7");
        session.Add("Ann", 12);
        string output = session.Play("wait 1", "show", "wait 7", "show");
        string[] shows = Session.Shows(output);

        Assert.Matches(@"a?rgba\(.*, 0\.6\d\)$", Session.Of(shows[0], "Logo"));
        // The (.|\n)* gaps allow any lines between, so this checks only the order: Bob's stored 7
        // is sent, then the /pipe/ request is made, then Title opens.
        Assert.Matches("add/Bob/7\n(.|\n)*/pipe/\n(.|\n)*scene Title", output);
        Assert.StartsWith("Ann|12|0||", session.Board());
        Assert.Contains("\nBob|7|0||", session.Board());
        Assert.Equal("\"2. Bob : 7\" a=1", Session.Of(shows[1], "MyRank"));
        // Ann's 12 beats Bob's 7, so Bob is second; with a name already stored, UserId reads as it
        // does in the next test once a name is given.
        Assert.Equal("at (0, -1000, 0)", Session.Of(shows[1], "UserId"));
    }

    [Fact]
    public void TheNamePromptStaysUntilANameIsGivenThenLogsIn()
    {
        using Session session = new Session();
        // The first IdOk comes with the input still empty and must not log in; only after Bob is
        // typed does the second IdOk go through.
        string[] shows = Session.Shows(session.Play("wait 8", "click IdOk", "show", "type InputText Bob", "click IdOk", "wait 1", "show"));

        Assert.Equal("\"Please fill your name space.\" a=1", Session.Of(shows[0], "IdExplain"));
        Assert.Equal("", Session.Of(shows[0], "UserId"));
        Assert.Equal("at (0, -1000, 0)", Session.Of(shows[1], "UserId"));
        Assert.Equal("\"1. Bob : 0\" a=1", Session.Of(shows[1], "Rank1"));
        Assert.StartsWith("Bob|0|0||", session.Board());
        Assert.Contains("username\tBob", session.Prefs);
    }

    [Fact]
    public void TheTitleMenuOpensAndClosesItsPanelsAndQuits()
    {
        using Session session = new Session();
        // Each panel is opened and then closed before the next opens (PopupCancel for the exit
        // question, Escape for the ranking and options), so each snapshot shows one panel open and
        // the one just closed.
        string output = session.Play([.. Session.Login, "show", "key escape", "show", "click PopupCancel", "click RankingButton", "show",
            "key escape", "click OptionButton", "show", "key escape", "show", "click ExitButton", "click PopupAgree", "wait 1"]);
        string[] shows = Session.Shows(output);

        Assert.Equal("group a=1 interactable", Session.Of(shows[0], "Menu"));
        Assert.Equal("", Session.Of(shows[1], "ExitAsk"));
        Assert.Equal("at (1500, 0, 0)", Session.Of(shows[2], "ExitAsk"));
        Assert.Equal("", Session.Of(shows[2], "Ranking"));
        Assert.Equal("at (0, 1000, 0)", Session.Of(shows[3], "Ranking"));
        Assert.Equal("", Session.Of(shows[3], "Option"));
        Assert.Equal("at (-1500, 0, 0)", Session.Of(shows[4], "Option"));
        Assert.Contains("Application.Quit", output);
        // The script is expected to stop once Application.Quit is logged, so the trailing wait 1
        // is never echoed.
        Assert.DoesNotContain("> wait 1", output);
    }

    [Fact]
    public void VolumesAreSetSavedAndComeBackOnTheNextRun()
    {
        using Session session = new Session();
        string[] shows = Session.Shows(session.Play([.. Session.Login, "click OptionButton", "slide BGMSlider 0.2", "slide SESlider 0.8", "click OptionCancel", "show"]));
        // A second Play on the same Session starts again from the splash with the prefs saved by
        // the first, so the sliders must come back at 0.2 and 0.8.
        string[] next = Session.Shows(session.Play("wait 8", "show"));

        Assert.Equal("title volume 0.2 playing | button volume 0.8 playing", Session.Of(shows[0], "audio"));
        Assert.Equal("slider 0.2", Session.Of(next[0], "BGMSlider"));
        Assert.Equal("slider 0.8", Session.Of(next[0], "SESlider"));
    }

    [Fact]
    public void TheRankingShowsTheTopLinesThePlayerAndTheRankAbove()
    {
        using Session session = new Session();
        session.Add("Ann", 30);
        session.Add("Cid", 20);
        session.Add("Dan", 10);
        // With Ann 30, Cid 20 and Dan 10 there, Bob logs in with 0 and lands fourth; the board has
        // only four lines, so slot 5 keeps its placeholder, and the line above Bob is Dan's rank
        // 3.
        string[] shows = Session.Shows(session.Play([.. Session.Login, "click RankingButton", "show"]));

        Assert.Equal("\"1. Ann : 30\" a=1", Session.Of(shows[0], "Rank1"));
        Assert.Equal("\"4. Bob : 0\" a=1", Session.Of(shows[0], "Rank4"));
        Assert.Equal("\"5. Fetching...\" a=1", Session.Of(shows[0], "Rank5"));
        Assert.Equal("\"4. Bob : 0\" a=1", Session.Of(shows[0], "MyRank"));
        Assert.Equal("\"3. Dan : 10\" a=1", Session.Of(shows[0], "UpperRank"));
    }

    [Fact]
    public void TutorialSelectPagesMonthsAndStartsOnlyUnlockedRounds()
    {
        using Session session = new Session("username\tBob", "clearRound\t1");
        // The select screen opens on month 2; TutorialLeft reaches month 1, marked Clear by
        // clearRound 1 and with no page to its left, then two TutorialRight clicks reach month 3,
        // still locked, so Tutorial there must load no scene.
        string output = session.Play([.. Session.ToSelect, "show", "click TutorialLeft", "show", "click TutorialRight", "click TutorialRight", "click Tutorial", "show", "click Cancel", "wait 3"]);
        string[] shows = Session.Shows(output);

        Assert.Equal("\"1 Year\" a=1", Session.Of(shows[0], "TutorialSelectTitle"));
        Assert.Equal("\"2\\nMonth\" a=1", Session.Of(shows[0], "TutorialText"));
        Assert.Equal("\"Clear\" a=0", Session.Of(shows[0], "Clear"));
        Assert.Equal("\"Clear\" a=1", Session.Of(shows[1], "Clear"));
        Assert.EndsWith(" off", Session.Of(shows[1], "TutorialLeft"));
        Assert.Equal("\"3\\nMonth\" a=1", Session.Of(shows[2], "TutorialText"));
        Assert.DoesNotContain("scene LoadingScene", shows[2]);
        Assert.Matches("> click Cancel\n(.|\n)*scene LoadingScene\n(.|\n)*scene Title", output);
    }

    [Fact]
    public void ATutorialRoundExplainsClearsOffersNextAndEndsOnAHit()
    {
        using Session session = new Session("username\tBob");
        // Lesson plays the first round to a clear, which stores clearRound 1; Again then starts
        // the next round, which a hit ends during wait 20 with a score of 2.
        string output = session.Play([.. Session.ToSelect, "click Tutorial", "wait 0.5", "show", .. Session.Lesson, "show", "click Again", "wait 20", "show"]);
        string[] shows = Session.Shows(output);

        Assert.Equal("\"Touch right to turn\" a=1", Session.Of(shows[0], "ExplainText"));
        Assert.Equal("\"GameClear\" a=1", Session.Of(shows[1], "GameOverShow"));
        Assert.Equal("image rgba(1, 1, 1, 1) next", Session.Of(shows[1], "Again"));
        Assert.Contains("clearRound\t1", session.Prefs);
        Assert.Equal("\"Blue ball, blue circle\" a=1", Session.Of(shows[2], "ExplainText"));
        Assert.Equal("\"2\" a=1", Session.Of(shows[2], "GameOverScore"));
        Assert.Equal("image rgba(1, 1, 1, 1) again", Session.Of(shows[2], "Again"));
        Assert.Equal("group a=1 interactable", Session.Of(shows[2], "Result"));
    }

    [Fact]
    public void InfiniteModeEndsOnAHitAndUploadsTheNewHighScoreOnce()
    {
        using Session session = new Session("username\tBob");
        string output = session.Play([.. Session.ToInfinite, "show", "hold right 0.5", "show", "wait 60", "show", "click Again", "wait 1", "click Pause", "show",
            "click Resume", "click PauseExit", "wait 3"]);
        // The first snapshot is taken before the hold and read directly below, so after the skip
        // shows[0] follows the hold, shows[1] the game's end and shows[2] the pause in the second
        // game.
        string[] shows = Session.Shows(output).Skip(1).ToArray();
        // The score entry holds its number between its first pair of quotes, which Split('"')[1]
        // takes out to match the board and prefs.
        string score = Session.Of(shows[1], "GameOverScore");

        Assert.Equal("image rgba(1, 1, 1, 1), pos (1.5, 0, 0)", Session.Of(Session.Shows(output)[0], "CircleR"));
        Assert.Equal("image rgba(1, 1, 1, 1), pos (-1.5, 0, 0)", Session.Of(Session.Shows(output)[0], "CircleB"));
        // Holding right for 0.5 s, 30 frames at the fixed 1/60 s step, turns the pair about 87
        // degrees clockwise: CircleR goes from (1.5, 0) to 1.5 times (cos -87°, sin -87°), about
        // (0.08, -1.5), and -87 read in 0 to 360 is 273.
        Assert.Equal("image rgba(1, 1, 1, 1), pos (0.08, -1.5, 0), turned 273", Session.Of(shows[0], "CircleR"));
        Assert.Equal(score, Session.Of(shows[1], "GameOverHighScore"));
        Assert.Equal("\"New Record\" a=1", Session.Of(shows[1], "NewScore"));
        // Only one upload over both games, though Again starts a second one.
        Assert.Equal(1, Count(output, "/add/Bob/"));
        Assert.StartsWith("Bob|" + score.Split('"')[1] + "|", session.Board());
        Assert.Contains("highscore\t" + score.Split('"')[1], session.Prefs);
        Assert.Equal("", Session.Of(shows[2], "GamePause"));
        Assert.Equal(score, Session.Of(shows[2], "HighScore"));
        Assert.Matches("> click Again\nscene InfiniteMode\n(.|\n)*> click PauseExit\n(.|\n)*scene Title", output);
    }

    [Fact]
    public void EscapePausesAndASecondEscapeResumesInBothModes()
    {
        using Session session = new Session("username\tBob", "clearRound\t1");
        string[] escapes = { "key escape", "wait 0.2", "show", "key escape", "wait 0.5", "show" };
        // The same escape pair runs first in the infinite mode, then, after leaving through the
        // loading screen to Title, inside a tutorial round, which clearRound 1 lets Tutorial
        // start; each pair must open the pause panel and close it back to (0, 1500, 0).
        string output = session.Play([.. Session.ToInfinite, .. escapes, "click Pause", "click PauseExit", "wait 3", "click TutorialButton", "wait 6",
            "click Tutorial", "wait 3.5", .. escapes]);
        string[] shows = Session.Shows(output);

        Assert.Equal(new[] { "", "at (0, 1500, 0)", "", "at (0, 1500, 0)" }, shows.Select(s => Session.Of(s, "GamePause")));
        Assert.StartsWith("\nscene TutorialMode\n", shows[3]);
    }

    [Fact]
    public void TheLoadingScreenShowsADueInterstitialAndDownloadsBeforeTitle()
    {
        using Session session = new Session("username\tBob", "adPlay\t5");
        string output = session.Play([.. Session.ToInfinite, "click Pause", "click PauseExit", "wait 3"]);

        // adPlay 5 makes an interstitial due, so it must show on the loading screen before the
        // /pipe/ request and Title, and nothing may print between the LoadingScene line and the
        // echo of wait 3; the count is then saved as 0.
        Assert.Matches("scene LoadingScene\n> wait 3\n(.|\n)*interstitial shown\n(.|\n)*/pipe/\nscene Title", output);
        Assert.Contains("adPlay\t0", session.Prefs);
    }

    [Fact]
    public void EachSceneFadesItsTrackInAndTheResultTrackPlaysOnceThroughAgain()
    {
        using Session session = new Session("username\tBob");
        string output = session.Play([.. Session.ToInfinite.Take(1), "show", .. Session.ToInfinite.Skip(1), "show", "wait 60", "show", "click Again", "wait 1", "show"]);
        string[] shows = Session.Shows(output);

        Assert.Equal("title volume 0.5 playing | - volume 0.5", Session.Of(shows[0], "audio"));
        Assert.Equal("infiniteMode volume 0.5 playing | button volume 0.5 playing", Session.Of(shows[1], "audio"));
        // At game over the mode's track drops from 0.5 to 0.25, the gameOver one shot plays at 1
        // and the second source plays worried; after Again the track is back at 0.5, and its
        // retention event is still logged only once.
        Assert.Equal("infiniteMode volume 0.25 playing, one shot gameOver at 1 | worried volume 0.5 playing", Session.Of(shows[2], "audio"));
        Assert.StartsWith("infiniteMode volume 0.5 playing, one shot gameOver at 1 | ", Session.Of(shows[3], "audio"));
        Assert.Equal(1, Count(output, "retention appInfi_Start"));
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the readout turns to "Pause" only when one of its
    /// waits ends in the frame the pause begins: the pause is tried at each frame of its cycle.
    /// </summary>
    [Fact]
    public void TheFpsReadoutShowsTheRateOrPause()
    {
        using Session session = new Session("username\tBob");
        // Each of the 36 rounds pauses, snapshots and resumes, then waits 0.58 s, about 35 frames
        // at 1/60 s, so the pause lands at a different point of the readout's cycle each time.
        string[] shows = Session.Shows(session.Play([.. Session.ToInfinite, "show", .. Enumerable.Repeat(new[] { "click Pause", "show", "click Resume", "wait 0.58" }, 36).SelectMany(c => c)]));

        // With deltaTime fixed at 1/60 s the first readout is FPS : 60; after that, one pause
        // snapshot reading Pause is enough.
        Assert.Equal("FPS : 60", Session.Of(shows[0], "label"));
        Assert.Contains(shows.Skip(1), s => Session.Of(s, "label") == "Pause");
    }

    [Fact]
    public void TheBannerIsLoadedOnceAndShownOrHiddenAndAnalyticsAreLogged()
    {
        using Session session = new Session("username\tBob");
        string output = session.Play([.. Session.ToInfinite, "click Pause", "click PauseExit", "wait 3", "click TutorialButton", "wait 6"]);
        // Only banner and analytics lines are kept, so their exact order is compared with all
        // other output dropped.
        string[] lines = output.Split('\n').Where(l => l.StartsWith("banner") || l.StartsWith("analytics")).ToArray();

        // The banner is created and loaded once for the whole run and is only hidden or shown
        // after that; app_start and appInfi_Start each log one firstTimeExperience and one
        // retention event.
        Assert.Equal(new[]
        {
            "analytics: init", "analytics: start application", "analytics: start session", "banner created: 360x50 at Bottom", "banner loaded",
            "banner hidden", "analytics: firstTimeExperience app_start", "analytics: retention app_start", "banner shown",
            "banner hidden", "analytics: firstTimeExperience appInfi_Start", "analytics: retention appInfi_Start",
            "banner shown", "banner shown"
        }, lines);
    }
}
