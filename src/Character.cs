using UnityEngine;

/// <summary>
/// The character at the centre. isOverAnimate spins it for a second, then ends the play; shield
/// takes one ball's hit instead.
/// </summary>
public class Character : MonoBehaviour
{
    public static bool isOverAnimate;
    public static bool shield;
    float spinTime;

    void Start()
    {
        isOverAnimate = false;
        shield = false;
    }

    void Update()
    {
        if (isOverAnimate)
        {
            transform.Rotate(0, 0, 720 * Time.deltaTime);
            spinTime += Time.deltaTime;
            if (spinTime >= 1f)
            {
                spinTime = 0f;
                isOverAnimate = false;
                InGameManager.isGameOver = true;
            }
        }
    }
}
