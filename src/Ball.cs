using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ball or item of the pools, told its kind by the prefab (the names of the managers' prefab
/// fields). Each activation starts it 6 units from the character at a random angle, flying in.
/// </summary>
public class Ball : MonoBehaviour
{
    public string kind;

    float distance;
    float angle;
    float backTime;
    bool red;
    bool halfway;

    bool isItem
    {
        get { return kind == "scoreup" || kind == "size" || kind == "shield" || kind == "nuclear"; }
    }

    void OnEnable()
    {
        distance = 6f;
        angle = Random.Range(0f, 360f);
        red = Random.Range(0, 2) == 0;
        halfway = false;
        backTime = 0f;
        Place();
    }

    void Update()
    {
        if (InGameManager.isGameOver)
            return;
        float step = (kind == "speed" ? 3f : 1.5f) * Time.deltaTime;
        // Halfway in, back balls back off for half a second, mirror balls jump to the other side
        // and twin balls turn the other colour.
        if (!halfway && distance <= 3f)
        {
            halfway = true;
            if (kind == "back")
                backTime = 0.5f;
            if (kind == "mirror")
                angle += 180f;
            if (kind == "twin")
                red = !red;
        }
        if (backTime > 0f)
        {
            backTime -= Time.deltaTime;
            step = -step;
        }
        distance -= step;
        Place();

        foreach (GameObject circle in new GameObject[] { GameObject.Find("CircleR"), GameObject.Find("CircleB") })
        {
            if (Vector3.Distance(transform.position, circle.transform.position) < 0.5f * circle.transform.localScale.x)
            {
                Reach(circle.name == "CircleR");
                return;
            }
        }
        if (distance < 0.5f)
        {
            if (!isItem)
                Hit();
            End();
        }
    }

    void Place()
    {
        float sway = kind == "zigzag" ? Mathf.Sin(distance * 3f) * 20f : 0f;
        float radians = (angle + sway) * Mathf.Deg2Rad;
        transform.position = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0) * distance;
        Image image = GetComponent<Image>();
        image.color = isItem ? new Color(1, 1, 1, 1) : red ? new Color(1, 0, 0, 1) : new Color(0, 0, 1, 1);
        image.enabled = kind != "invisible" || distance > 4f || distance < 2f;
    }

    /// <summary>
    /// A ball on its own colour's circle scores, on the other one it hits; an item is taken.
    /// </summary>
    void Reach(bool redCircle)
    {
        switch (kind)
        {
            case "scoreup":
                InGameManager.score += 5;
                break;
            case "size":
                GameObject.Find("CircleR").GetComponent<Circle>().StartCoroutine(Grow());
                break;
            case "shield":
                Character.shield = true;
                break;
            case "nuclear":
                foreach (Ball ball in FindObjectsOfType<Ball>())
                    if (ball != this)
                        ball.End();
                break;
            default:
                if (red == redCircle)
                    InGameManager.score++;
                else
                    Hit();
                break;
        }
        End();
    }

    void Hit()
    {
        if (Character.shield)
            Character.shield = false;
        else
            Character.isOverAnimate = true;
    }

    void End()
    {
        TutorialGameManager.bombCount++;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs on a circle, so that it outlives the item: both circles grow 1.5x for 5 seconds.
    /// </summary>
    static IEnumerator Grow()
    {
        GameObject.Find("CircleR").transform.localScale = Vector3.one * 1.5f;
        GameObject.Find("CircleB").transform.localScale = Vector3.one * 1.5f;
        yield return new WaitForSeconds(5f);
        GameObject.Find("CircleR").transform.localScale = Vector3.one;
        GameObject.Find("CircleB").transform.localScale = Vector3.one;
    }
}
