/*
 * Register maps the six scene names to builder methods. Each builder makes GameObjects under the
 * names the scripts later look up, adds their components and sets the scripts' fields. Small
 * helpers build the common shapes: a bare object, a parked panel, an image, a text, a canvas group
 * and a button. Button listeners are lambdas that capture a manager variable assigned only at the
 * end of the builder, so presses reach the manager created last. Shared and the scripts find
 * objects with GameObject.Find, so it runs after the builder has made them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the six scenes as the editor would have: the objects that the scripts find by name, their
/// inspector fields, the button wiring and the starting values the scripts fade from or test. Each
/// scene makes its Option first, as its Start sets the sources that the managers' Start use.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These keys are the names that Engine.Load receives; Program loads "Logo" first.
        Engine.scenes["Logo"] = Logo;
        Engine.scenes["Title"] = Title;
        Engine.scenes["LoadingScene"] = LoadingScene;
        Engine.scenes["TutorialSelect"] = TutorialSelect;
        Engine.scenes["TutorialMode"] = TutorialMode;
        Engine.scenes["InfiniteMode"] = InfiniteMode;
    }

    static void Logo()
    {
        // The logo image starts fully transparent.
        Make("LogoManager").AddComponent<Logo>().logo = Picture("Logo", null, 0);
        Make("FPS").AddComponent<FPS>();
    }

    static void Title()
    {
        // Still null here; the lambdas capture the variable, not its value, so they call the Title
        // assigned further down.
        Title title = null;
        OptionPanel(() => title.OptionCancelButton());
        // Music is made only when GameObject.Find finds none, so an existing Music is kept and not
        // doubled; it gets two AudioSources, which Program's show lists one by one.
        if (GameObject.Find("Music") == null)
        {
            GameObject music = Make("Music");
            music.AddComponent<AudioSource>();
            music.AddComponent<AudioSource>();
        }
        // False: the menu stage gets no Circle or Character scripts.
        Stage(false);
        GameObject star = Make("MovingStar");
        star.AddComponent<ParticleSystem>();
        Picture("Title_Camera", null, 0);

        // Overlay is visible and open to input, while Menu and TouchAny start transparent and
        // closed, so their buttons take no clicks until a script opens them.
        GameObject overlay = Group("Overlay", null, 1, true);
        GameObject menu = Group("Menu", overlay, 0, false);
        Press("TutorialButton", menu, () => title.TutorialButton());
        Press("InfiniteButton", menu, () => title.InfiniteButton());
        Press("RankingButton", menu, () => title.RankingButton());
        Press("OptionButton", menu, () => title.OptionButton());
        Press("ExitButton", menu, () => title.GameExitButton());
        Label("TouchAnyText", Group("TouchAny", overlay, 0, false), "Touch to start", 0);

        // Panels are parked off screen: UserId 1000 down, Ranking 1000 up, ExitAsk 1500 right.
        GameObject userId = Panel("UserId", overlay, Vector3.down * 1000);
        Text input = Label("InputText", userId, "");
        Text explain = Label("IdExplain", userId, "Enter your name");
        Press("IdOk", userId, () => title.IdOkButton());
        GameObject loading = Label("Loading", overlay, "Loading...").gameObject;
        // Loading starts inactive.
        loading.SetActive(false);

        GameObject ranking = Panel("Ranking", overlay, Vector3.up * 1000);
        List<Text> lines = new List<Text>();
        // Rank1 to Rank5, then MyRank and UpperRank, make seven entries, so lines[6] is UpperRank.
        for (int i = 1; i <= 5; i++)
            lines.Add(Label("Rank" + i, ranking, ""));
        lines.Add(Label("MyRank", ranking, ""));
        lines.Add(Label("UpperRank", ranking, ""));
        Press("RankingCancel", ranking, () => title.RankingCancelButton());

        GameObject exitAsk = Panel("ExitAsk", overlay, new Vector3(1500, 0, 0));
        Press("PopupAgree", exitAsk, () => title.PopupAgree());
        Press("PopupCancel", exitAsk, () => title.PopupCancel());

        GameObject manager = Make("TitleManager");
        title = manager.AddComponent<Title>();
        Shared(title);
        title.movingstar = star;
        title.button = Clip("button");
        title.overlayCanvas = overlay;
        title.touchAnyText = GameObject.Find("TouchAnyText");
        title.firstDepth = menu;
        title.ranking = ranking;
        title.userId = userId;
        title.loading = loading;
        title.loadingExplain = explain.gameObject;
        title.exitAskPop = exitAsk;
        title.characterImage = Picture("CharacterImage", null, 1);
        title.circlerImage = Picture("CircleRImage", null, 1);
        title.circlebImage = Picture("CircleBImage", null, 1);
        title.inputidText = input;
        // Ranking shares the TitleManager object with Title and gets all seven lines.
        Ranking board = manager.AddComponent<Ranking>();
        board.highscoreText = lines.ToArray();
        board.upperRank = lines[6].gameObject;
    }

    static void LoadingScene()
    {
        Stage(false);
        Shared(Make("LoadingManager").AddComponent<LoadingScene>());
    }

    static void TutorialSelect()
    {
        TutorialSelect select = null;
        OptionPanel(() => select.OptionCancelButton());
        Stage(false);
        // The whole selection overlay starts transparent and closed to input.
        GameObject overlay = Group("Overlay", null, 0, false);
        Label("TutorialSelectTitle", overlay, "");
        // The Tutorial tile is itself a button, with TutorialText and Clear as its children.
        GameObject tile = Press("Tutorial", overlay, () => select.TutorialMode());
        Label("TutorialText", tile, "");
        Label("Clear", tile, "Clear");
        GameObject left = Press("TutorialLeft", overlay, () => select.TutorialLeft());
        GameObject right = Press("TutorialRight", overlay, () => select.TutorialRight());
        Press("Cancel", overlay, () => select.CancelTutorialselect());
        Press("OptionButton", overlay, () => select.OptionButton());

        select = Make("TutorialSelectManager").AddComponent<TutorialSelect>();
        Shared(select);
        select.button = Clip("button");
        select.overlayCanvas = overlay;
        select.tutorialLeft = left;
        select.tutorialRight = right;
    }

    static void TutorialMode()
    {
        TutorialGameManager manager = Play<TutorialGameManager>();
        manager.again = new Sprite { name = "again" };
        manager.next = new Sprite { name = "next" };
        // ResultBack and RoundTitle were made by Play above, under the Result group, which is
        // active though transparent.
        manager.resultBack = GameObject.Find("ResultBack");
        manager.gameOverRoundTitle = GameObject.Find("RoundTitle");

        GameObject explain = Group("Explain", null, 0, false);
        // The explanation panel is parked 1500 to the right.
        explain.transform.anchoredPosition3D = new Vector3(1500, 0, 0);
        Picture("ExplainBack", explain, 0.5f);
        Label("ExplainText", explain, "");
        ExplainManager explainManager = Make("ExplainManager").AddComponent<ExplainManager>();
        explainManager.explain = explain;
        explainManager.hand = Picture("Hand", null, 1);
        // The hand image starts inactive.
        explainManager.hand.SetActive(false);
        explainManager.score = GameObject.Find("Score");
        explainManager.nuclearcheck = Make("NuclearCheck");
        // NuclearCheck has no components, only a scale of 1.2.
        explainManager.nuclearcheck.transform.localScale = Vector3.one * 1.2f;
        Prefabs(explainManager);
    }

    static void InfiniteMode()
    {
        Play<InfiniteGameManager>();
        Prefabs(Make("PatternManager").AddComponent<PatternManager>());
    }

    /// <summary>
    /// What both play modes show: score, result and pause panels, circles that turn, the character.
    /// </summary>
    static T Play<T>() where T : InGameManager, new()
    {
        // Null until it is assigned further down; the lambdas below read it at click time.
        T manager = null;
        OptionPanel(() => manager.OptionCancelButton());
        Stage(true);
        Label("Score", null, "0");
        GameObject result = Group("Result", null, 0, false);
        Picture("ResultBack", result, 1);
        GameObject roundTitle = Make("RoundTitle", result);
        Label("GameOverYear", roundTitle, "");
        Label("GameOverScore", roundTitle, "");
        Label("GameOverHighScore", result, "");
        // New Record is red but starts transparent.
        Label("NewScore", result, "New Record").color = new Color(1, 0, 0, 0);
        Label("GameOverShow", result, "GameOver");
        Press("Again", result, () => manager.AgainButton());
        Press("Exit", result, () => manager.ExitButton());

        // Parked 1500 up, the same place InGameManager.UnPauseButton puts it back.
        GameObject pause = Panel("GamePause", null, Vector3.up * 1500);
        Label("Month", pause, "");
        Label("Year", pause, "");
        Label("HighScore", pause, "");
        Press("Resume", pause, () => manager.UnPauseButton());
        Press("PauseOption", pause, () => manager.OptionButton());
        Press("PauseExit", pause, () => manager.ExitButton());
        // Pause sits under no canvas group, so Program's click never finds it closed by one.
        Press("Pause", null, () => manager.PauseButton());

        manager = Make("GameManager").AddComponent<T>();
        Shared(manager);
        manager.button = Clip("button");
        manager.gameOver = Clip("gameOver");
        manager.worried = Clip("worried");
        manager.gameClear = Clip("gameClear");
        manager.cheer = Clip("cheer");
        return manager;
    }

    /// <summary>
    /// The option panel, parked off screen, with its two volume sliders wired to Option.
    /// </summary>
    static void OptionPanel(Action cancel)
    {
        // Parked at x = -1500, where InGameManager.OptionCancelButton returns it.
        GameObject panel = Panel("Option", null, new Vector3(-1500, 0, 0));
        Option option = panel.AddComponent<Option>();
        option.BGMOption = Make("BGMSlider", panel);
        // Each slider's onValueChanged is wired to Option's matching volume method.
        option.BGMOption.AddComponent<Slider>().onValueChanged.AddListener(option.BGMvolume);
        option.SEOption = Make("SESlider", panel);
        option.SEOption.AddComponent<Slider>().onValueChanged.AddListener(option.SEvolume);
        Press("OptionCancel", panel, cancel);
    }

    static void Stage(bool play)
    {
        Picture("Background", null, 0);
        GameObject circleR = Picture("CircleR", null, 1);
        // The circles start at x = ±1.5, the same targets that InGameManager.GameStartSetting
        // moves them to.
        circleR.transform.position = new Vector3(1.5f, 0, 0);
        GameObject circleB = Picture("CircleB", null, 1);
        circleB.transform.position = new Vector3(-1.5f, 0, 0);
        GameObject character = Picture("Character", null, 1);
        // Only play scenes get the Circle and Character scripts that read touches and spins.
        if (play)
        {
            circleR.AddComponent<Circle>();
            circleB.AddComponent<Circle>();
            character.AddComponent<Character>();
        }
        Make("FPS").AddComponent<FPS>();
    }

    static void Shared(AllSceneCheck check)
    {
        check.option = GameObject.Find("Option");
        check.background = GameObject.Find("Background");
        check.circler = GameObject.Find("CircleR");
        check.circleb = GameObject.Find("CircleB");
        check.character = GameObject.Find("Character");
        check.movingstar = GameObject.Find("MovingStar");
        check.music = GameObject.Find("Music");
        // The clips are bare AudioClips with a name and a length of 2 seconds.
        check.title = Clip("title");
        check.tutorialSelect = Clip("tutorialSelect");
        check.infiniteMode = Clip("infiniteMode");
        check.tutorialMode = Clip("tutorialMode");
    }

    /// <summary>
    /// The 11 inactive ball prefabs, each with Ball told its kind, into the manager's prefab fields;
    /// its pool lists start empty, as the inspector leaves them.
    /// </summary>
    static void Prefabs(MonoBehaviour manager)
    {
        // Follows the order of TutorialXML.kinds. The manager must have public fields named kind
        // and kind + "s"; otherwise GetField returns null and SetValue throws.
        foreach (string kind in TutorialXML.kinds)
        {
            GameObject prefab = Picture(kind, null, 1);
            prefab.AddComponent<Ball>().kind = kind;
            // Left inactive so that a pool activating a copy runs Ball.OnEnable.
            prefab.SetActive(false);
            manager.GetType().GetField(kind).SetValue(manager, prefab);
            manager.GetType().GetField(kind + "s").SetValue(manager, new List<GameObject>());
        }
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        // A null parent leaves the object at the top level.
        made.transform.SetParent(parent?.transform);
        return made;
    }

    static GameObject Panel(string name, GameObject parent, Vector3 parked)
    {
        GameObject panel = Make(name, parent);
        panel.transform.anchoredPosition3D = parked;
        return panel;
    }

    static GameObject Picture(string name, GameObject parent, float alpha)
    {
        GameObject picture = Make(name, parent);
        picture.AddComponent<Image>().color = new Color(1, 1, 1, alpha);
        return picture;
    }

    static Text Label(string name, GameObject parent, string text, float alpha = 1)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        label.color = new Color(1, 1, 1, alpha);
        return label;
    }

    static GameObject Group(string name, GameObject parent, float alpha, bool interactable)
    {
        GameObject group = Make(name, parent);
        CanvasGroup canvasGroup = group.AddComponent<CanvasGroup>();
        canvasGroup.alpha = alpha;
        canvasGroup.interactable = interactable;
        return group;
    }

    static GameObject Press(string name, GameObject parent, Action click)
    {
        GameObject pressed = Picture(name, parent, 1);
        // Built on Picture, so each button has an enabled Image at alpha 1, which Program's click
        // requires.
        pressed.AddComponent<Button>().onClick.AddListener(click);
        return pressed;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name, length = 2 };
    }
}
