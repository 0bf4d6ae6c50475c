/*
 * Fills a column of Text rows from the shared Highscores data. The last two rows are reserved: the
 * second-to-last shows the player's own rank, and the last shows the player just above, which is
 * hidden when the player is first. The rows before them list the leaderboard in order. AutoRefresh
 * redraws everything every 180 seconds; Refresh does one redraw spread over frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Ranking : MonoBehaviour
{
    public Text[] highscoreText;
    public GameObject upperRank;

    void Start()
    {
        // Only the leaderboard rows get the placeholder; with 12 rows, indexes 0 to 9 are filled
        // and 10 and 11 are left for the player lines.
        for (int i = 0; i < highscoreText.Length - 2; i++)
        {
            highscoreText[i].text = (i + 1) + ". Fetching...";
        }
        StartCoroutine("AutoRefresh");
    }

    IEnumerator AutoRefresh()
    {
        while (true)
        {
            highscoreText[highscoreText.Length - 2].text = Highscores.GetInstance.playerRanking + ". " + PlayerPrefs.GetString("username") + " : " + Highscores.GetInstance.playerHighscore;
            // A rank of 1 hides the upper row because there is nobody above; FindSelf's fallback
            // rank of 999 shows it.
            if (!Highscores.GetInstance.playerRanking.Equals(1))
            {
                upperRank.SetActive(true);
                highscoreText[highscoreText.Length - 1].text = Highscores.GetInstance.playerUpperRanking + ". " + Highscores.GetInstance.playerUpperName + " : " + Highscores.GetInstance.playerUpperHighscore;
            }
            else
            {
                upperRank.SetActive(false);
            }
            for (int i = 0; i < highscoreText.Length - 2; i++)
            {
                // Rows beyond the downloaded list keep their previous text, such as "Fetching...".
                if (i < Highscores.GetInstance.highscoresList.Length)
                    highscoreText[i].text = (i + 1) + ". " + Highscores.GetInstance.highscoresList[i].username + " : " + Highscores.GetInstance.highscoresList[i].highscore;
            }
            yield return new WaitForSeconds(180);
        }
    }

    public IEnumerator Refresh()
    {
        highscoreText[highscoreText.Length - 2].text = Highscores.GetInstance.playerRanking + ". " + PlayerPrefs.GetString("username") + " : " + Highscores.GetInstance.playerHighscore;
        if (!Highscores.GetInstance.playerRanking.Equals(1))
        {
            upperRank.SetActive(true);
            highscoreText[highscoreText.Length - 1].text = Highscores.GetInstance.playerUpperRanking + ". " + Highscores.GetInstance.playerUpperName + " : " + Highscores.GetInstance.playerUpperHighscore;
        }
        else
        {
            upperRank.SetActive(false);
        }
        for (int i = 0; i < highscoreText.Length - 2; i++)
        {
            if (i < Highscores.GetInstance.highscoresList.Length)
                highscoreText[i].text = (i + 1) + ". " + Highscores.GetInstance.highscoresList[i].username + " : " + Highscores.GetInstance.highscoresList[i].highscore;
            // Yields once per row, so the redraw is spread over several frames.
            yield return null;
        }
    }
}
