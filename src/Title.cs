/*
 * Runs the title scene: it sets the screen to a 16:9 resolution, starts analytics and a bottom
 * banner ad once per app run, then plays an intro coroutine that waits for a name login before
 * fading in the main menu. A UI panel counts as open when its anchoredPosition3D is zero and as
 * closed when it sits at an off-screen offset; the Escape handling and the open/close buttons
 * depend on that convention. The mode buttons fade the scene out, store the two circle positions
 * in static fields and load "LoadingScene" with a target stage, and later scenes read those fields
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class Title : AllSceneCheck
{
    /// <summary>
    /// Set true by the mode buttons before leaving, so that on a later return TitleStart runs its
    /// short fade-in branch instead of the full intro.
    /// </summary>
    public static bool gameSelect;
    /// <summary>
    /// Starts true and is cleared at the end of the first intro, so the login wait and the
    /// touch-to-start step run once per app run.
    /// </summary>
    public static bool gameStart = true;

    /// <summary>
    /// Circle positions carried across scene loads; the next scene's GameStartSetting places its
    /// circles here before sliding them into place.
    /// </summary>
    public static Vector3 circleR;
    public static Vector3 circleB;
    public static float characterRotate = 0;

    public static BannerView bannerView;

    /// <summary>
    /// Static, so the resolution, analytics and banner setup in Awake run only the first time a
    /// Title object wakes, not on each return to the title.
    /// </summary>
    private static bool isStart = false;
    public AudioClip button;

    public GameObject overlayCanvas;
    public GameObject touchAnyText;
    public GameObject firstDepth;
    public GameObject ranking;
    public GameObject userId;
    public GameObject loading;
    public GameObject loadingExplain;
    public GameObject exitAskPop;

    public GameObject characterImage;
    public GameObject circlerImage;
    public GameObject circlebImage;

    public Text inputidText;
    private bool oneKey = true; // 게임 종료팝업과 옵션을 동시에 끄고 키는 문제 방지 키

    private void Awake()
    {
        if (!isStart)
        {
            // Windowed if either dimension doesn't divide evenly by 16 or 9, otherwise full
            // screen; the height is always width*9/16 in integer math, e.g. 1366 wide gives
            // 12294/16 = 768, windowed, and 1920x1080 gives 1080, full screen.
            if (Screen.width % 16 != 0 || Screen.height % 9 != 0)
            {
                Screen.SetResolution(Screen.width, Screen.width * 9 / 16, false);
            }
            else if (Screen.width % 16 == 0 && Screen.height % 9 == 0)
            {
                Screen.SetResolution(Screen.width, Screen.width * 9 / 16, true);
            }

            isStart = true;

            // Sample analytics auto-start code
            IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();

            // A 360x50 banner is created and loaded here and kept in the static bannerView, which
            // TitleStart and Infinitebutton hide and show later.
            AdSize ad = new AdSize(360, 50);
            bannerView = new BannerView("YOUR_AD_UNIT_ID", ad, AdPosition.Bottom);
            AdRequest adRequest = new AdRequest.Builder().Build();
            bannerView.LoadAd(adRequest);
        }
    }

    private void Start()
    {
        // Returning from a game can leave the time scale or the game-over flag changed, so both
        // are reset before the intro starts.
        InGameManager.isGameOver = false;
        Time.timeScale = 1;
        Music.GetInstance.setBGMClip(title, 0, false);
        StartCoroutine(Music.GetInstance.FadeIN());

        StartCoroutine("TitleStart");


    }
    private void Update()
    {
        // oneKey is reset at the top of every frame, so it only stops a second Escape handler from
        // acting in the same frame in which an earlier handler has already opened or closed a
        // panel.
        if (!oneKey)
        {
            oneKey = true;
        }

        // Escape opens the exit popup only when the option, exit and ranking panels are all
        // closed; clearing oneKey keeps the exitAskPop check below from closing the popup again in
        // the same frame.
        if(oneKey && Input.GetKeyDown(KeyCode.Escape))
        {
            if(!option.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero))
            {
                if(!exitAskPop.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero))
                {
                    if(!ranking.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero))
                    {
                        GameExitButton();
                        oneKey = false;
                    }
                }
            }
        }

        // Each following block closes one open panel on Escape, and clearing oneKey stops the
        // later blocks from also reacting that frame.
        if(oneKey)
        {
            if (option.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero) && Input.GetKeyDown(KeyCode.Escape))
            {
                OptionCancelButton();
                oneKey = false;
            }
        }

        if(oneKey)
        {
            if(exitAskPop.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero) && Input.GetKeyDown(KeyCode.Escape))
            {
                PopupCancel();
                oneKey = false;
            }
        }
       
        if(oneKey)
        {
            if(ranking.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero) && Input.GetKeyDown(KeyCode.Escape))
            {
                RankingCancelButton();
                oneKey = false;
            }
        }

    }


    /// <summary>
    /// On the first entry it waits for login, fades in the background, blinks "touch any" until a
    /// touch, then fades in the menu; on a return from a mode (gameSelect) it only fades the
    /// background and overlay back in.
    /// </summary>
    IEnumerator TitleStart()
    {
        if (gameStart)
        {
            // IDOkButton sets isLogin, so the name panel is kept in view every frame until that
            // login finishes.
            while (!Singleton<Highscores>.GetInstance.isLogin)
            {
                userId.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                yield return null;
            }

            userId.GetComponent<RectTransform>().anchoredPosition3D = Vector3.down * 1000;
            bannerView.Hide();


            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("app_start");
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("app_start");

            movingstar.GetComponent<ParticleSystem>().Play();


            // Alpha rises by Time.deltaTime each frame, so fading from 0 to 1 takes about one
            // second.
            while (background.GetComponent<Image>().color.a < 1)
            {
                background.GetComponent<Image>().color = background.GetComponent<Image>().color + new Color(0, 0, 0, Time.deltaTime);
                GameObject.Find("Title_Camera").GetComponent<Image>().color = GameObject.Find("Title_Camera").GetComponent<Image>().color + new Color(0, 0, 0, Time.deltaTime);
                yield return null;
            }
            yield return new WaitForSeconds(1f);
            if (GameObject.Find("TouchAny").GetComponent<CanvasGroup>().alpha < 1)
            {
                GameObject.Find("TouchAny").GetComponent<CanvasGroup>().alpha = 1;
            }
            movingstar.GetComponent<ParticleSystem>().Play();


            // The loop keeps running until a touch begins while the exit popup is closed; a touch
            // made while the popup is open doesn't start the menu.
            while ((Input.touchCount <= 0 || !Input.GetTouch(0).phase.Equals(TouchPhase.Began)) || exitAskPop.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero))
            {
                // The text alpha climbs over about 1.5 seconds and then snaps back to 0, giving a
                // repeating blink.
                touchAnyText.GetComponent<Text>().color = touchAnyText.GetComponent<Text>().color + new Color(0, 0, 0, Time.deltaTime/1.5f);
                if (touchAnyText.GetComponent<Text>().color.a >= 1)
                {
                    touchAnyText.GetComponent<Text>().color = new Color(1, 1, 1, 0);
                }
                yield return null;
            }

            Music.GetInstance.setSEClip(button, Option.SEVolume);
            bannerView.Show();
            GameObject.Find("TouchAny").GetComponent<CanvasGroup>().alpha = 0;
            while (firstDepth.GetComponent<CanvasGroup>().alpha < 1)
            {
                // The menu fades in over about 1.5 seconds while the Title_Camera image fades out
                // at the same rate.
                firstDepth.GetComponent<CanvasGroup>().alpha += Time.deltaTime/1.5f;
                GameObject.Find("Title_Camera").GetComponent<Image>().color = GameObject.Find("Title_Camera").GetComponent<Image>().color - new Color(0, 0, 0, Time.deltaTime / 1.5f);
                yield return null;
            }
            gameStart = false;
            firstDepth.GetComponent<CanvasGroup>().interactable = true;
        }

        if (gameSelect)
        {
            Time.timeScale = 1;
            Destroy(movingstar);
            firstDepth.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            firstDepth.GetComponent<CanvasGroup>().alpha = 1;
            while (background.GetComponent<Image>().color.a < 1)
            {
                // Twice the intro rate, so this return fade takes about half a second.
                background.GetComponent<Image>().color = background.GetComponent<Image>().color + new Color(0, 0, 0, 2 * Time.deltaTime);
                overlayCanvas.GetComponent<CanvasGroup>().alpha += 2 * Time.deltaTime;
                yield return null;
            }
            overlayCanvas.GetComponent<CanvasGroup>().interactable = true;
            firstDepth.GetComponent<CanvasGroup>().interactable = true;
        }

    }

    public void GameExitButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        exitAskPop.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
    }


    public void TutorialButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        StartCoroutine("Tutorialbutton");
    }
    /// <summary>
    /// Fades the background, overlay and Title_Camera out over about one second, then saves state
    /// and loads "LoadingScene" with "TutorialSelect" as its target.
    /// </summary>
    IEnumerator Tutorialbutton()
    {
        while (background.GetComponent<Image>().color.a > 0)
        {
            background.GetComponent<Image>().color = background.GetComponent<Image>().color - new Color(0, 0, 0, 1 * Time.deltaTime);
            overlayCanvas.GetComponent<CanvasGroup>().alpha -= 1 * Time.deltaTime;
            GameObject.Find("Title_Camera").GetComponent<Image>().color = GameObject.Find("Title_Camera").GetComponent<Image>().color - new Color(0, 0, 0, 1 * Time.deltaTime);
            yield return null;
        }
        gameSelect = true;
        // These positions are saved before the load because the next scene reads them from the
        // static fields.
        circleR = circler.transform.position;
        circleB = circleb.transform.position;
        // movingstar and music are kept alive across the scene load.
        DontDestroyOnLoad(movingstar);
        DontDestroyOnLoad(music);
        LoadingScene.nextStage = "TutorialSelect";
        SceneManager.LoadScene("LoadingScene");
    }






    public void InfiniteButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        StartCoroutine("Infinitebutton");
    }
    IEnumerator Infinitebutton()
    {
        while (background.GetComponent<Image>().color.a > 0)
        {
            background.GetComponent<Image>().color = background.GetComponent<Image>().color - new Color(0, 0, 0, 1 * Time.deltaTime);
            overlayCanvas.GetComponent<CanvasGroup>().alpha -= 1 * Time.deltaTime;
            GameObject.Find("Title_Camera").GetComponent<Image>().color = GameObject.Find("Title_Camera").GetComponent<Image>().color - new Color(0, 0, 0, 1 * Time.deltaTime);
            yield return null;
        }
        gameSelect = true;
        circleR = circler.transform.position;
        circleB = circleb.transform.position;
        // Unlike the tutorial path, this path also hides the banner before loading infinite mode.
        bannerView.Hide();
        DontDestroyOnLoad(movingstar);
        DontDestroyOnLoad(music);
        LoadingScene.nextStage = "InfiniteMode";
        SceneManager.LoadScene("LoadingScene");
    }

    public void OptionButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        option.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
    }

    public void OptionCancelButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        // -1500 on x moves the panel off screen, and Update then treats it as closed.
        option.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1500, 0, 0);
    }

    public void PopupAgree()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        Application.Quit();
    }

    public void PopupCancel()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        // The exit popup is closed to the opposite side, +1500 on x.
        exitAskPop.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(1500, 0, 0);
    }


    public void RankingButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        ranking.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
    }

    public void RankingCancelButton()
    {
        Music.GetInstance.setSEClip(button, Option.SEVolume);
        // The ranking panel closes 1000 units upward.
        ranking.GetComponent<RectTransform>().anchoredPosition3D = Vector3.up * 1000;
    }

    public void IdOkButton()
    {
        StartCoroutine("IDOkButton");
    }

    /// <summary>
    /// An empty name only shows a message and leaves isLogin unset, so TitleStart keeps waiting.
    /// </summary>
    IEnumerator IDOkButton()
    {
        if (!string.IsNullOrEmpty(inputidText.text))
        {
            loading.SetActive(true);

            PlayerPrefs.SetString("username", inputidText.text);
            Singleton<Highscores>.GetInstance.playerName = inputidText.text;
            Ranking r = GetComponent<Ranking>();

            // PlayerPrefs.GetInt returns 0 for a missing key, so a player with no saved score
            // takes the branch that uploads 0; each branch uploads and then downloads the scores,
            // one after the other.
            if (!PlayerPrefs.GetInt("highscore").Equals(0))
            {
                yield return StartCoroutine(Singleton<Highscores>.GetInstance.UploadNewHighscore(PlayerPrefs.GetString("username"), PlayerPrefs.GetInt("highscore")));
                yield return StartCoroutine(Singleton<Highscores>.GetInstance.DownloadNewHighscoreFromDatabase(false));
            }
            else
            {
                yield return StartCoroutine(Singleton<Highscores>.GetInstance.UploadNewHighscore(PlayerPrefs.GetString("username"), 0));
                yield return StartCoroutine(Singleton<Highscores>.GetInstance.DownloadNewHighscoreFromDatabase(false));
            }

            // The Ranking component on this same object is refreshed only after the download has
            // finished; the isLogin flag set next releases TitleStart's wait loop.
            yield return StartCoroutine(r.Refresh());

            // 로그인 완료
            Singleton<Highscores>.GetInstance.isLogin = true;
            loading.SetActive(false);
        }
        else
        {
            loadingExplain.GetComponent<Text>().text = "Please fill your name space.";
        }
    }

}
