/*
 * Each test seeds a fresh Session with PlayerPrefs lines, runs the player once or twice on typed
 * commands, and checks what followed. Session.Shows cuts the printed output into one block per
 * "show", and Session.Of picks one object's quoted text and alpha from a block. A few checks read
 * the prefs file the run left behind instead. Sessions are disposed at the end of each block, so
 * no install carries over between cases.
 */
using Xunit;

/// <summary>
/// The rules that the jobs rest on, through the player.
/// </summary>
public class RuleTests
{
    [Fact]
    public void YearTilesUnlockTheNextYearGoBackAndEndInComingSoon()
    {
        using (Session session = new Session("username\tBob", "clearRound\t12"))
        {
            // With clearRound 12, the select screen opens on the Next Year tile, one step left is
            // month 12, and each "click Tutorial" here crosses a year, not into a round.
            string[] shows = Session.Shows(session.Play([.. Session.ToSelect, "show", "click TutorialLeft", "show", "click TutorialRight",
                "click Tutorial", "wait 6", "show", "click TutorialLeft", "show", "click Tutorial", "wait 6", "show"]));

            // On the Next Year tile the right arrow is off and the Clear mark is hidden (a=0); the
            // cleared month 12 shows it at a=1.
            Assert.Equal("\"Next\\nYear\" a=1", Session.Of(shows[0], "TutorialText"));
            Assert.EndsWith(" off", Session.Of(shows[0], "TutorialRight"));
            Assert.Equal("\"Clear\" a=0", Session.Of(shows[0], "Clear"));
            Assert.Equal("\"12\\nMonth\" a=1", Session.Of(shows[1], "TutorialText"));
            Assert.Equal("\"Clear\" a=1", Session.Of(shows[1], "Clear"));
            Assert.Equal("\"2 Year\" a=1", Session.Of(shows[2], "TutorialSelectTitle"));
            Assert.Equal("\"1\\nMonth\" a=1", Session.Of(shows[2], "TutorialText"));
            Assert.Equal("\"Last\\nYear\" a=1", Session.Of(shows[3], "TutorialText"));
            Assert.EndsWith(" off", Session.Of(shows[3], "TutorialLeft"));
            Assert.Equal("\"1 Year\" a=1", Session.Of(shows[4], "TutorialSelectTitle"));
            Assert.Equal("\"Next\\nYear\" a=1", Session.Of(shows[4], "TutorialText"));
            Assert.Contains("clearRound\t14", session.Prefs);
        }
        // With clearRound 68 every month is cleared, so the tile reads "coming soon" and does
        // nothing.
        using (Session session = new Session("username\tBob", "clearRound\t68"))
        {
            string output = session.Play([.. Session.ToSelect, "show", "click Tutorial", "wait 3"]);

            Assert.Equal("\"coming\\nsoon\" a=1", Session.Of(Session.Shows(output)[0], "TutorialText"));
            Assert.EndsWith("button off", Session.Of(Session.Shows(output)[0], "Tutorial"));
            // Only output after the click is searched, since the scene loads before it are
            // expected.
            Assert.DoesNotContain("scene LoadingScene", output.Substring(output.IndexOf("> click Tutorial\n")));
        }
    }

    [Fact]
    public void ARoundFromTheFifthYearOnReadsItsMonthFromTheLastFile()
    {
        using Session session = new Session("username\tBob", "clearRound\t56");
        string[] shows = Session.Shows(session.Play([.. Session.ToSelect, "show", "click Tutorial", "wait 0.5", "show"]));

        Assert.Equal("\"5 Year\" a=1", Session.Of(shows[0], "TutorialSelectTitle"));
        Assert.Equal("\"1\\nMonth\" a=1", Session.Of(shows[0], "TutorialText"));
        Assert.Equal("\"Year five\" a=1", Session.Of(shows[1], "ExplainText"));
    }

    [Fact]
    public void ReplayingAnEarlierRoundLeavesTheClearedRoundAlone()
    {
        using Session session = new Session("username\tBob", "clearRound\t5");
        // Starting on month 6 (clearRound 5 plus one), five steps left reach month 1, whose touch
        // lesson Session.Lesson plays to its clear.
        string output = session.Play([.. Session.ToSelect, "click TutorialLeft", "click TutorialLeft", "click TutorialLeft", "click TutorialLeft",
            "click TutorialLeft", "click Tutorial", "wait 0.5", .. Session.Lesson, "show", "click Exit", "wait 6", "show"]);
        string[] shows = Session.Shows(output);

        Assert.Equal("\"GameClear\" a=1", Session.Of(shows[0], "GameOverShow"));
        // Clearing month 1 again must not lower clearRound from 5, and Exit returns to month 6.
        Assert.Contains("clearRound\t5", session.Prefs);
        Assert.Equal("\"6\\nMonth\" a=1", Session.Of(shows[1], "TutorialText"));
    }

    [Fact]
    public void TheBoardFindsThePlayerFirstOrNotListed()
    {
        using (Session session = new Session("username\tBob"))
        {
            session.Add("Ann", 30);
            session.Add("Bob", 50);
            // No navigation: eight seconds from start are enough for the board to be fetched and
            // shown.
            string show = Session.Shows(session.Play("wait 8", "show"))[0];

            Assert.Equal("\"1. Bob : 50\" a=1", Session.Of(show, "MyRank"));
            Assert.Equal("\"2. Ann : 30\" a=1", Session.Of(show, "Rank2"));
            Assert.Null(Session.Of(show, "UpperRank"));
        }
        using (Session session = new Session("username\tZed"))
        {
            session.Add("Ann", 30);
            string show = Session.Shows(session.Play("wait 8", "show"))[0];

            // A name missing from the board is shown as rank 999 with score 0, and the upper ranks
            // stay listed.
            Assert.Equal("\"999. Zed : 0\" a=1", Session.Of(show, "MyRank"));
            Assert.NotNull(Session.Of(show, "UpperRank"));
        }
    }

    [Fact]
    public void TheInterstitialComesOnlyAfterMoreThanFivePlays()
    {
        using (Session session = new Session("username\tBob", "adPlay\t4"))
        {
            // adPlay 4 rises to 5 after one play, still under the threshold, so no interstitial.
            Assert.DoesNotContain("interstitial", session.Play([.. Session.ToInfinite, "click Pause", "click PauseExit", "wait 3"]));
            Assert.Contains("adPlay\t5", session.Prefs);
        }
        using (Session session = new Session("username\tBob", "adPlay\t5"))
        {
            string output = session.Play([.. Session.ToSelect, "click Tutorial", "wait 1", "click Pause", "click PauseExit", "wait 3"]);

            // "(.|\n)*" lets the match span lines, since "." alone stops at a newline; the ad
            // comes between the loading scene and the select screen.
            Assert.Matches("> click PauseExit\nscene LoadingScene\n(.|\n)*interstitial shown\n(.|\n)*scene TutorialSelect", output);
            Assert.Contains("adPlay\t0", session.Prefs);
        }
    }
}
