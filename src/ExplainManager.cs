/*
 * Runs one tutorial round. Awake fills the object pools, settles which round is current, points
 * TutorialXML at that round's year file and reads the two wave sizes. Start launches
 * TutorialStart, which first shows the round's explanation through Explainshow. Round 1 then runs
 * a guided two-touch demo; other rounds feed the pools to TutorialXML's spawn coroutines. The
 * round ends by setting TutorialGameManager.isClear or Character.isOverAnimate. The parts
 * coordinate only through static flags: InGameManager.canMove, TutorialGameManager.bombCount and
 * isClear, and TutorialSelect.round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExplainManager : MonoBehaviour
{
    public GameObject explain;
    public GameObject hand;
    /// <summary>
    /// When nonzero, Awake overrides TutorialSelect.round with this value.
    /// </summary>
    public int tempround;
    /// <summary>
    /// Number of balls in the first wave, read from the XML row for this round.
    /// </summary>
    int fballcount;
    /// <summary>
    /// Number of balls in the second wave; the wait for this wave compares against the running
    /// total of both waves.
    /// </summary>
    int sballcount;

    void Awake()
    {
        // Each ball kind gets six pooled inactive clones and each item kind gets two.
        Singleton<ObjectPool>.GetInstance.setObject(normal, normals, 6);
        Singleton<ObjectPool>.GetInstance.setObject(speed, speeds, 6);
        Singleton<ObjectPool>.GetInstance.setObject(back, backs, 6);
        Singleton<ObjectPool>.GetInstance.setObject(invisible, invisibles, 6);
        Singleton<ObjectPool>.GetInstance.setObject(zigzag, zigzags, 6);
        Singleton<ObjectPool>.GetInstance.setObject(mirror, mirrors, 6);
        Singleton<ObjectPool>.GetInstance.setObject(twin, twins, 6);
        Singleton<ObjectPool>.GetInstance.setObject(scoreup, scoreups, 2);
        Singleton<ObjectPool>.GetInstance.setObject(size, sizes, 2);
        Singleton<ObjectPool>.GetInstance.setObject(shield, shields, 2);
        Singleton<ObjectPool>.GetInstance.setObject(nuclear, nuclears, 2);
        if (tempround != 0)
        {
            TutorialSelect.round = tempround;
        }
        // A cleared previous round advances the shared round counter before the file and row are
        // chosen below.
        if (TutorialGameManager.isClear)
        {
            TutorialSelect.round++;
        }
        // The year file is round / 14 + 1 in integer division. For example, round 20 gives 1 + 1 =
        // 2, so Tutorial_2year is used; any result of 5 or more falls through to Tutorial_5year.
        if (((TutorialSelect.round / 14) + 1).Equals(1))
        {
            Singleton<TutorialXML>.GetInstance.setFileName("Tutorial_1year");
        }
        else if (((TutorialSelect.round / 14) + 1).Equals(2))
        {
            Singleton<TutorialXML>.GetInstance.setFileName("Tutorial_2year");
        }
        else if (((TutorialSelect.round / 14) + 1).Equals(3))
        {
            Singleton<TutorialXML>.GetInstance.setFileName("Tutorial_3year");
        }
        else if (((TutorialSelect.round / 14) + 1).Equals(4))
        {
            Singleton<TutorialXML>.GetInstance.setFileName("Tutorial_4year");
        }
        else
        {
            Singleton<TutorialXML>.GetInstance.setFileName("Tutorial_5year");
        }
        // setFileName must run before these reads. The row index is round % 14 - 1, so round 20
        // reads row 5 and round 1 reads row 0.
        fballcount = int.Parse(Singleton<TutorialXML>.GetInstance.fBallCount[TutorialSelect.round % 14 - 1].InnerText);
        sballcount = int.Parse(Singleton<TutorialXML>.GetInstance.sBallCount[TutorialSelect.round % 14 - 1].InnerText);
        // Cached here because TutorialStart sets its color without looking it up again.
        scoreText = score.GetComponent<Text>();
    }

    void Start()
    {
        StartCoroutine("TutorialStart");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Blocks player movement while the panel is shown. It fades the panel in with the first text,
    /// swaps to the second text, holds it for 0.5 s, then fades out. Setting canMove back to true
    /// at the end is the signal TutorialStart waits on.
    /// </summary>
    IEnumerator Explainshow()
    {
        InGameManager.canMove = false;
        GameObject.Find("ExplainText").GetComponent<Text>().text = Singleton<TutorialXML>.GetInstance.fExplain[TutorialSelect.round % 14 - 1].InnerText;
        // The panel is 90 px wide per character of the first text, capped at 1200 px. A
        // 10-character text gives 900 px; a 20-character text would give 1800 px and is clamped to
        // 1200 px. The width is not recomputed for the second text.
        GameObject.Find("ExplainBack").GetComponent<RectTransform>().sizeDelta = new Vector2(Singleton<TutorialXML>.GetInstance.fExplain[TutorialSelect.round % 14 - 1].InnerText.Length * 90f, 200f);
        if (Singleton<TutorialXML>.GetInstance.fExplain[TutorialSelect.round % 14 - 1].InnerText.Length * 90f > 1200f)
        {
            GameObject.Find("ExplainBack").GetComponent<RectTransform>().sizeDelta = new Vector2(1200f, 200f);
        }
        // Brings the panel on screen at the origin; the end of the method parks it off screen at x
        // 1500.
        explain.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        while (explain.GetComponent<CanvasGroup>().alpha < 1)
        {
            // Each fade lasts about BackGround.time seconds, because alpha moves by deltaTime /
            // time each frame.
            explain.GetComponent<CanvasGroup>().alpha += Time.deltaTime / BackGround.time;
            yield return null;
        }
        GameObject.Find("ExplainText").GetComponent<Text>().text = Singleton<TutorialXML>.GetInstance.sExplain[TutorialSelect.round % 14 - 1].InnerText;
        yield return new WaitForSeconds(0.5f);
        while (explain.GetComponent<CanvasGroup>().alpha > 0)
        {
            explain.GetComponent<CanvasGroup>().alpha -= Time.deltaTime / BackGround.time;
            yield return null;
        }
        explain.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(1500, 0, 0);
        InGameManager.canMove = true;
    }

    IEnumerator TutorialStart()
    {
        // A "normal" round has no score goal, so the score text is made fully transparent. Any
        // other tKind value is parsed as an integer target score at the end of the method.
        if (Singleton<TutorialXML>.GetInstance.tKind[TutorialSelect.round % 14 - 1].InnerText.Equals("normal"))
        {
            scoreText.color = new Color(1, 1, 1, 0);
            StartCoroutine("Explainshow");
            // Waits until Explainshow restores canMove, so the round starts only after the
            // explanation has faded out.
            while (!InGameManager.canMove)
                yield return null;
            // Round 1 is the guided demo: a pulsing hand prompts a touch on the right half, then
            // on the left half, with movement blocked while each prompt is up.
            if (TutorialSelect.round.Equals(1))
            {
                hand.SetActive(true);
                bool big = true;
                InGameManager.canMove = false;
                // Keeps pulsing while there is no touch, or while a touch has just begun on the
                // left half. The loop exits on the first frame with a touch that began on the
                // right half or has passed its Began phase.
                while ((Input.touchCount > 0 && Input.GetTouch(0).phase.Equals(TouchPhase.Began) && !(Input.GetTouch(0).position.x > Screen.width / 2)) || Input.touchCount == 0)
                {
                    if (hand.transform.localScale.y < 1.3f && big)
                    {
                        // The scale grows and shrinks by 0.5 per second between 1 and 1.3, so each
                        // half of the pulse takes about 0.6 s.
                        hand.transform.localScale += new Vector3(Time.deltaTime / 2f, Time.deltaTime / 2f, Time.deltaTime / 2f);
                        if (hand.transform.localScale.y >= 1.3f)
                            big = false;
                    }
                    if (hand.transform.localScale.y > 1f && !big)
                    {
                        hand.transform.localScale -= new Vector3(Time.deltaTime / 2f, Time.deltaTime / 2f, Time.deltaTime / 2f);
                        if (hand.transform.localScale.y <= 1f)
                            big = true;
                    }
                    yield return null;
                }
                InGameManager.canMove = true;
                // Movement is allowed again; the hand stays hidden until the touch ends.
                while (!(Input.touchCount > 0 && Input.GetTouch(0).phase.Equals(TouchPhase.Ended)))
                {
                    hand.SetActive(false);
                    yield return null;
                }
                yield return new WaitForSeconds(0.1f);
                // Moves the hand to the lower left and mirrors it with a negative x scale for the
                // left-side prompt.
                hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-500, -150, 0);
                hand.transform.localScale = new Vector3(-1, 1, 1);
                hand.SetActive(true);
                big = true;
                InGameManager.canMove = false;
                // Same exit rule as the first prompt, but for the left half: the loop ends once a
                // touch has begun at x below half the screen width or has left its Began phase.
                while ((Input.touchCount > 0 && Input.GetTouch(0).phase.Equals(TouchPhase.Began) && !(Input.GetTouch(0).position.x < Screen.width / 2)) || Input.touchCount == 0)
                {
                    if (hand.transform.localScale.y < 1.3f && big)
                    {
                        // Changes x by the negative amount so the mirrored hand keeps the same
                        // pulse size as on the right side.
                        hand.transform.localScale += new Vector3(-Time.deltaTime / 2f, Time.deltaTime / 2f, Time.deltaTime / 2f);
                        if (hand.transform.localScale.y >= 1.3f)
                            big = false;
                    }
                    if (hand.transform.localScale.y > 1f && !big)
                    {
                        hand.transform.localScale -= new Vector3(-Time.deltaTime / 2f, Time.deltaTime / 2f, Time.deltaTime / 2f);
                        if (hand.transform.localScale.y <= 1f)
                            big = true;
                    }
                    yield return null;
                }
                InGameManager.canMove = true;
                while (!(Input.touchCount > 0 && Input.GetTouch(0).phase.Equals(TouchPhase.Ended)))
                {
                    hand.SetActive(false);
                    yield return null;
                }
                yield return new WaitForSeconds(0.1f);
                // The demo clears only after the Circle on "CircleR" has counted at least 2 for
                // both Rcount and Bcount.
                while (GameObject.Find("CircleR").GetComponent<Circle>().Rcount < 2 || GameObject.Find("CircleR").GetComponent<Circle>().Bcount < 2)
                    yield return null;
                TutorialGameManager.isClear = true;
            }
            else
            {
                // With a non-empty first wave, the round waits for bombCount to reach fballcount,
                // then waits until nuclearcheck's x scale equals exactly 1.2.
                if (!int.Parse(Singleton<TutorialXML>.GetInstance.fBallCount[TutorialSelect.round % 14 - 1].InnerText).Equals(0))
                {
                    StartCoroutine(Singleton<TutorialXML>.GetInstance.checkfObject(normals, speeds, backs, invisibles, zigzags, mirrors, twins, scoreups, sizes, shields, nuclears));
                    while (TutorialGameManager.bombCount < fballcount)
                        yield return null;
                    while (!nuclearcheck.transform.localScale.x.Equals(1.2f))
                        yield return null;
                }
                else
                {
                    StartCoroutine(Singleton<TutorialXML>.GetInstance.checkfObject(normals, speeds, backs, invisibles, zigzags, mirrors, twins, scoreups, sizes, shields, nuclears));
                    // An empty first wave still runs the spawn coroutine but waits a fixed 7 s
                    // instead of counting bombs.
                    yield return new WaitForSeconds(7f);
                }
                if (!int.Parse(Singleton<TutorialXML>.GetInstance.sBallCount[TutorialSelect.round % 14 - 1].InnerText).Equals(0))
                {
                    // The second wave starts 2 s after the first. Its bomb target is cumulative:
                    // with 4 and 3 balls, the wait lasts until bombCount reaches 7.
                    yield return new WaitForSeconds(2f);
                    StartCoroutine(Singleton<TutorialXML>.GetInstance.checksObject(normals, speeds, backs, invisibles, zigzags, mirrors, twins, scoreups, sizes, shields, nuclears));
                    while (TutorialGameManager.bombCount < fballcount + sballcount)
                        yield return null;
                    while (!nuclearcheck.transform.localScale.x.Equals(1.2f))
                        yield return null;
                }
                TutorialGameManager.isClear = true;
            }
        }
        else
        {
            // Scored rounds show the score text at full opacity.
            scoreText.color = new Color(1, 1, 1, 1);
            StartCoroutine("Explainshow");
            while (!InGameManager.canMove)
                yield return null;
            if (!int.Parse(Singleton<TutorialXML>.GetInstance.fBallCount[TutorialSelect.round % 14 - 1].InnerText).Equals(0))
            {
                StartCoroutine(Singleton<TutorialXML>.GetInstance.checkfObject(normals, speeds, backs, invisibles, zigzags, mirrors, twins, scoreups, sizes, shields, nuclears));
                while (TutorialGameManager.bombCount < fballcount)
                    yield return null;
                while (!nuclearcheck.transform.localScale.x.Equals(1.2f))
                    yield return null;
            }
            else
            {
                StartCoroutine(Singleton<TutorialXML>.GetInstance.checkfObject(normals, speeds, backs, invisibles, zigzags, mirrors, twins, scoreups, sizes, shields, nuclears));
                // The scored branch waits 6 s for an empty first wave, compared with 7 s in the
                // normal branch.
                yield return new WaitForSeconds(6f);
            }
            if (!int.Parse(Singleton<TutorialXML>.GetInstance.sBallCount[TutorialSelect.round % 14 - 1].InnerText).Equals(0))
            {
                yield return new WaitForSeconds(2f);
                StartCoroutine(Singleton<TutorialXML>.GetInstance.checksObject(normals, speeds, backs, invisibles, zigzags, mirrors, twins, scoreups, sizes, shields, nuclears));
                while (TutorialGameManager.bombCount < fballcount + sballcount)
                    yield return null;
                while (!nuclearcheck.transform.localScale.x.Equals(1.2f))
                    yield return null;
            }
            // tKind holds the target score here. A target of 25 with a score of 30 clears the
            // round; a score of 20 starts the game-over animation instead.
            if (int.Parse(Singleton<TutorialXML>.GetInstance.tKind[TutorialSelect.round % 14 - 1].InnerText) <= InGameManager.score)
            {
                TutorialGameManager.isClear = true;
            }
            else
            {
                Character.isOverAnimate = true;
            }
        }
    }

    /// <summary>
    /// Object whose Text component Awake caches as scoreText.
    /// </summary>
    public GameObject score;
    /// <summary>
    /// Its x scale reaching 1.2 is the extra condition that ends each wave wait.
    /// </summary>
    public GameObject nuclearcheck;

    [HideInInspector]
    public Text scoreText;

    /// <summary>
    /// Prefabs that Awake clones into the matching pool lists below.
    /// </summary>
    public GameObject normal;
    public GameObject speed;
    public GameObject back;
    public GameObject invisible;
    public GameObject zigzag;
    public GameObject mirror;
    public GameObject twin;
    public GameObject scoreup;
    public GameObject size;
    public GameObject shield;
    public GameObject nuclear;

    /// <summary>
    /// Pool lists filled in Awake and handed to TutorialXML's spawn coroutines.
    /// </summary>
    public List<GameObject> normals;
    public List<GameObject> speeds;
    public List<GameObject> backs;
    public List<GameObject> invisibles;
    public List<GameObject> zigzags;
    public List<GameObject> mirrors;
    public List<GameObject> twins;
    public List<GameObject> scoreups;
    public List<GameObject> sizes;
    public List<GameObject> shields;
    public List<GameObject> nuclears;
}
