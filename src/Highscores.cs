/*
 * Stores online leaderboard data. Uploads send a name and score through an add path using the
 * private code; downloads fetch pipe-separated lines using the public code. FormatHighscores
 * parses those lines into highscoresList, then FindSelf fills the player's own entry and the entry
 * just above it, which Ranking displays. Because Highscores is a Singleton, not a MonoBehaviour,
 * its coroutines must be started by a component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public struct Highscore
{
    public string username;
    public int highscore;
    /// <summary>
    /// Kept as the server sends it; FindSelf adds 1 to get the displayed rank.
    /// </summary>
    public int ranking;

    public Highscore(string _username, int _highscore, int _ranking)
    {
        username = _username;
        highscore = _highscore;
        ranking = _ranking;
    }
}

public class Highscores : Singleton<Highscores>
{
    const string privateCode = "YOUR_PRIVATE_CODE";
    const string publicCode = "YOUR_PUBLIC_CODE";
    const string webURL = "http://dreamlo.com/lb/";

    public string playerName;
    public int playerHighscore;
    public int playerRanking;
    public string playerUpperName;
    public int playerUpperHighscore;
    public int playerUpperRanking;
    public Highscore[] highscoresList;

    /// <summary>
    /// Only UserName changes this, and only to false when no stored username exists.
    /// </summary>
    public bool isLogin = true;

    public IEnumerator UploadNewHighscore(string username, int score)
    {
        // The username is URL-escaped because it is inserted as a path segment; the score follows
        // it as another path segment.
        WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(username) + "/" + score);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
            Debug.Log("Error uploading : " + www.error);
    }

    public IEnumerator DownloadNewHighscoreFromDatabase(bool checkName)
    {
        WWW www = new WWW(webURL + publicCode + "/pipe/");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
            FormatHighscores(www.text);
        else
            Debug.Log("Error uploading : " + www.error);
        // UserName runs even when the download failed, so playerName is refreshed from PlayerPrefs
        // either way.
        if (checkName)
        {
            UserName();
        }
    }

    void FormatHighscores(string textStream)
    {
        // Splits into one entry per non-empty line, with fields separated by '|'. The first field
        // is the name, the second the score and the sixth the rank. An entry "a|120|…|3" gives
        // highscore 120 and rank 3.
        string[] entries = textStream.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        highscoresList = new Highscore[entries.Length];

        for (int i = 0; i < entries.Length; i++)
        {
            string[] entryInfo = entries[i].Split(new char[] { '|' });
            string username = entryInfo[0];
            int highscore = int.Parse(entryInfo[1]);
            int ranking = int.Parse(entryInfo[5]);
            highscoresList[i] = new Highscore(username, highscore, ranking);
        }

        FindSelf();
    }

    void UserName()
    {
        if (PlayerPrefs.HasKey("username"))
        {
            playerName = PlayerPrefs.GetString("username");
        }
        else
        {
            isLogin = false;
        }
    }

    /// <summary>
    /// Walks the list in order until the stored username matches. Every non-matching entry before
    /// that resets the player to score 0 and rank 999, so an absent name leaves those values. An
    /// empty list changes nothing.
    /// </summary>
    void FindSelf()
    {
        for(int i = 0; i < highscoresList.Length; i++)
        {
            if (highscoresList[i].username.Equals(PlayerPrefs.GetString("username")))
            {
                playerHighscore = highscoresList[i].highscore;
                playerRanking = highscoresList[i].ranking + 1;
                // The upper entry is the one just before in list order. A player at index 0 leaves
                // the upper fields with whatever values they had before.
                if (!i.Equals(0))
                {
                    playerUpperName = highscoresList[i - 1].username;
                    playerUpperHighscore = highscoresList[i - 1].highscore;
                    playerUpperRanking = highscoresList[i - 1].ranking + 1;
                }
                break;
            }
            else
            {
                playerHighscore = 0;
                playerRanking = 999;
            }
        }
    }
}
