using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of both play modes. The statics are read by the balls, circles and other scenes.
/// </summary>
public abstract class InGameManager : AllSceneCheck
{
    public static bool canMove;
    public static bool isGameOver;
    public static bool isAd;
    public static int score;

    public bool isGamePause;
    public bool isMusic;
    public float time;
    public int highscore;
    public int adPlay;

    public AudioClip button;
    public AudioClip gameOver;
    public AudioClip worried;
    public AudioClip gameClear;
    public AudioClip cheer;

    /// <summary>
    /// Readies a play. adPlay counts the plays since the last interstitial and is saved at once.
    /// </summary>
    void Awake()
    {
        isGameOver = false;
        isGamePause = false;
        canMove = false;
        score = 0;
        isMusic = true;
        highscore = PlayerPrefs.GetInt("highscore");
        adPlay = PlayerPrefs.GetInt("adPlay") + 1;
        PlayerPrefs.SetInt("adPlay", adPlay);
    }

    public abstract void PauseButton();

    public abstract void AgainButton();

    public abstract void ExitButton();

    /// <summary>
    /// Brings the circles from where the previous scene left them to x = ±1.5, then lets them move.
    /// </summary>
    public virtual IEnumerator GameStartSetting()
    {
        circler.transform.position = Title.circleR;
        circleb.transform.position = Title.circleB;
        while (circler.transform.position != new Vector3(1.5f, 0, 0) || circleb.transform.position != new Vector3(-1.5f, 0, 0))
        {
            circler.transform.position = Vector3.MoveTowards(circler.transform.position, new Vector3(1.5f, 0, 0), 3f * Time.deltaTime);
            circleb.transform.position = Vector3.MoveTowards(circleb.transform.position, new Vector3(-1.5f, 0, 0), 3f * Time.deltaTime);
            yield return null;
        }
        canMove = true;
    }

    public void UnPauseButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        isGamePause = false;
        Time.timeScale = 1;
        canMove = true;
        GameObject.Find("GamePause").GetComponent<RectTransform>().anchoredPosition3D = Vector3.up * 1500;
    }

    public void OptionButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        option.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
    }

    public void OptionCancelButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        option.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1500, 0, 0);
    }

    /// <summary>
    /// Fades the result panel in over about a second, then lets its buttons take input.
    /// </summary>
    IEnumerator GameOverShow()
    {
        CanvasGroup result = GameObject.Find("Result").GetComponent<CanvasGroup>();
        while (result.alpha < 1)
        {
            result.alpha += Time.deltaTime;
            yield return null;
        }
        result.interactable = true;
    }
}
