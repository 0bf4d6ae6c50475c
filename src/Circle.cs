using UnityEngine;

/// <summary>
/// One of the two circles. A touch on the right half turns it clockwise about the character, one on
/// the left half counter-clockwise, 180 degrees a second; Rcount and Bcount count those touches.
/// </summary>
public class Circle : MonoBehaviour
{
    public int Rcount;
    public int Bcount;

    void Update()
    {
        if (!InGameManager.canMove || Input.touchCount == 0)
            return;
        Touch touch = Input.GetTouch(0);
        bool right = touch.position.x > Screen.width / 2;
        if (touch.phase == TouchPhase.Began)
        {
            if (right)
                Rcount++;
            else
                Bcount++;
        }
        if (touch.phase != TouchPhase.Ended)
            transform.RotateAround(Vector3.zero, right ? -Vector3.forward : Vector3.forward, 180 * Time.deltaTime);
    }
}
