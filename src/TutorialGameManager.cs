/*
 * Runs one tutorial round: it resets the round state, slides the two circles in from positions
 * stored by the previous scene, shows the score against the round's target, and handles pause,
 * game over and clear. The round number is split into a year and a month using 14 rounds per year,
 * e.g. round 15 reads as year 2, month 1. On clear it saves the highest round cleared, and its
 * buttons either reload the round scene or go back through the loading scene to the round
 * selection, storing the circle positions each time for the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialGameManager : InGameManager
{
    /// <summary>
    /// Static flags and counters are reset in Start, so each load of the round begins clean.
    /// </summary>
    public static bool isClear = false;

    public static int bombCount;
    public static int clearRound;

    public Sprite again;
    public Sprite next;

    public GameObject resultBack;
    public GameObject gameOverRoundTitle;


    private void Start()
    {
        // Loaded so it can be compared with the current round when a clear is saved.
        clearRound = PlayerPrefs.GetInt("clearRound");

        score = 0;
        bombCount = 0;
        isClear = false;
        
        // Music.isLink is set when a result track starts, so a direct reload of this scene keeps
        // that track playing instead of restarting the tutorial music and analytics events.
        if(!Music.isLink)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("appTutorial_Start");
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("appTutorial_Start");
            Music.GetInstance.setBGMClip(tutorialMode, 0, false);
            StartCoroutine(Music.GetInstance.FadeIN());
        }
        StartCoroutine("GameStartSetting");
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isGameOver && !isClear)
        {
            // The target comes from the tutorial data at index round % 14 - 1, e.g. round 15 reads
            // entry 0.
            GameObject.Find("Score").GetComponent<Text>().text = score.ToString("0") + " / " + Singleton<TutorialXML>.GetInstance.tKind[TutorialSelect.round % 14 - 1].InnerText;
        }

        if (isGamePause)
        {
            canMove = false;
            // Time.timeScale 0 freezes time-based movement until the pause is lifted.
            Time.timeScale = 0;

            GameObject.Find("GamePause").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);

            if(Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape unpauses when the option panel is closed, and otherwise only closes the
                // option panel.
                if (!option.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero))
                {
                    UnPauseButton();
                }
                else
                {
                    if (option.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero))
                    {
                        OptionCancelButton();
                    }
                    
                }
            }
        }

        else if (canMove && Input.GetKeyDown(KeyCode.Escape))
        {
            PauseButton();
        }

        if (isGameOver)
        {
            canMove = false;
            resultBack.GetComponent<Image>().enabled = false;
            gameOverRoundTitle.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 55, 0);

            // Year is round / 14 + 1 and month is round % 14, e.g. round 27 shows year 2, month
            // 13.
            GameObject.Find("GameOverYear").GetComponent<Text>().text = (TutorialSelect.round / 14 + 1).ToString("0") + " Year";
            GameObject.Find("GameOverScore").GetComponent<Text>().text = (TutorialSelect.round % 14).ToString("0");
            
            GameObject.Find("Again").GetComponent<Image>().sprite = again;
        }

        if (isClear)
        {
            canMove = false;
            // Only a higher round overwrites the saved value, so replaying an earlier round never
            // lowers it.
            if (TutorialSelect.round > PlayerPrefs.GetInt("clearRound"))
            {
                PlayerPrefs.SetInt("clearRound", TutorialSelect.round);
            }
            GameObject.Find("GameOverYear").GetComponent<Text>().text = (TutorialSelect.round / 14 + 1).ToString("0") + " Year";
            GameObject.Find("GameOverScore").GetComponent<Text>().text = (TutorialSelect.round % 14).ToString("0");
            GameObject.Find("GameOverShow").GetComponent<Text>().text = "GameClear";
            GameObject.Find("Again").GetComponent<Image>().sprite = next;
        }

        // isMusic makes the music switch and the result panel's fade happen once. isLink is set so
        // that the next round's Start leaves this track playing.
        if (isGameOver && isMusic)
        {
            isMusic = false;
            StartCoroutine("GameOverShow");
            Music.GetInstance.setBGMClip(gameOver, Option.BGM.volume, true);
            Music.GetInstance.setSEClip(worried, Option.SEVolume);
            Music.isLink = true;
        }
        if (isClear && isMusic)
        {
            isMusic = false;
            StartCoroutine("GameOverShow");
            Music.GetInstance.setBGMClip(gameClear, Option.BGM.volume, true);
            Music.GetInstance.setSEClip(cheer, Option.SEVolume);
            Music.isLink = true;
        }

        // Escape on a result panel that accepts input behaves like the exit button.
        if(GameObject.Find("Result").GetComponent<CanvasGroup>().interactable && Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton();
        }

    }

    public override void PauseButton()
    {
        // 일시정지 버튼을 눌렀을때 상단 정보창 텍스트 입력
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        // Same year and month split as the result screen.
        GameObject.Find("Month").GetComponent<Text>().text = (TutorialSelect.round % 14).ToString("0");
        GameObject.Find("Year").GetComponent<Text>().text = (TutorialSelect.round / 14 + 1).ToString("0") + " Year";


        // 일시정지 활성화
        isGamePause = true;
    }

    public override void AgainButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        // After a game over the same scene is reloaded, and Music.isLink stays set so the result
        // track keeps playing.
        if (isGameOver)
        {
            Title.circleR = GameObject.Find("CircleR").transform.position;
            Title.circleB = GameObject.Find("CircleB").transform.position;
            SceneManager.LoadScene("TutorialMode");
        }
        
        if (isClear)
        {
            // True when round % 14 is 12, e.g. rounds 12 and 26; those clears return through the
            // loading scene to round selection, while other clears reload this scene directly.
            if (((TutorialSelect.round + 1) % 14).Equals(13))
            {
                if (TutorialSelect.round == TutorialSelect.finalRound - 1 && isClear)
                {
                    // checkFirstAllClear records that the all-clear events were sent, so clearing
                    // the final round again sends them no more.
                    if (PlayerPrefs.GetInt("checkFirstAllClear").Equals(0))
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("appTutorial_AllClear");
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("appTutorial_AllClear");
                        PlayerPrefs.SetInt("checkFirstAllClear", 1);
                    }
                }

                // Once adPlay passes 5, the stored counter is reset to 0 and isAd is set.
                if (adPlay > 5)
                {
                    PlayerPrefs.SetInt("adPlay", 0);
                    isAd = true;
                }

                Music.isLink = false;
                Title.circleR = GameObject.Find("CircleR").transform.position;
                Title.circleB = GameObject.Find("CircleB").transform.position;
                LoadingScene.nextStage = "TutorialSelect";
                SceneManager.LoadScene("LoadingScene");
            }
            else
            {
                Title.circleR = GameObject.Find("CircleR").transform.position;
                Title.circleB = GameObject.Find("CircleB").transform.position;
                SceneManager.LoadScene("TutorialMode");
            }
        }
    }

    public override void ExitButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        // 타이틀 곡 다시 연결
        Music.isLink = false;

        // The same one-time all-clear check as in AgainButton, so leaving after the final round
        // also records it.
        if (TutorialSelect.round.Equals(TutorialSelect.finalRound - 1) && isClear)
        {
            if (PlayerPrefs.GetInt("checkFirstAllClear").Equals(0))
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("appTutorial_AllClear");
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("appTutorial_AllClear");
                PlayerPrefs.SetInt("checkFirstAllClear", 1);
            }
        }

        if (adPlay > 5)
        {
            PlayerPrefs.SetInt("adPlay", 0);
            isAd = true;
        }


        Title.circleR = GameObject.Find("CircleR").transform.position;
        Title.circleB = GameObject.Find("CircleB").transform.position;
        LoadingScene.nextStage = "TutorialSelect";
        SceneManager.LoadScene("LoadingScene");
    }

    /// <summary>
    /// Places the circles where the previous scene left them and rotates the character by the saved
    /// angle.
    /// </summary>
    public override IEnumerator GameStartSetting()
    {
        // 시작하자마자 게임모드 시작부분
        circler.transform.position = Title.circleR;
        circleb.transform.position = Title.circleB;
        character.transform.Rotate(0, 0, Title.characterRotate);
        // MoveTowards at 3 units per second ends exactly on each target, so the loop ends; e.g. a
        // circle starting at x = 0 reaches 1.5 in half a second.
        while (circler.transform.position != new Vector3(1.5f, 0, 0) || circleb.transform.position != new Vector3(-1.5f, 0, 0))
        {
            circler.transform.position = Vector3.MoveTowards(circler.transform.position, new Vector3(1.5f, 0, 0), 3f * Time.deltaTime);
            circleb.transform.position = Vector3.MoveTowards(circleb.transform.position, new Vector3(-1.5f, 0, 0), 3f * Time.deltaTime);
            yield return null;
        }
    }
}
