/*
 * Shows a frame-rate label in the top-left corner, refreshed by a coroutine loop and drawn in
 * OnGUI; it reads "Pause" whenever the time scale is not 1.
 */
using UnityEngine;
using System.Collections;

public class FPS : MonoBehaviour
{
    private float count;
    private string label = string.Empty;

    IEnumerator Start()
    {
        GUI.depth = 2;
        while (true)
        {
            if (Time.timeScale == 1)
            {
                yield return new WaitForSeconds(0.1f);
                // The reading is one frame's 1 / deltaTime, rounded, so it is a sample, not an
                // average.
                count = (1 / Time.deltaTime);
                label = "FPS : " + Mathf.Round(count);
            }
            else
            {
                label = "Pause";
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(5, 40, 100, 25), label);
    }
}
