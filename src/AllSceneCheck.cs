using UnityEngine;

/// <summary>
/// The scene objects and tracks that every screen's controller shares.
/// </summary>
public class AllSceneCheck : MonoBehaviour
{
    public GameObject option;
    public GameObject background;
    public GameObject circler;
    public GameObject circleb;
    public GameObject character;
    public GameObject movingstar;
    public GameObject music;

    public AudioClip title;
    public AudioClip tutorialSelect;
    public AudioClip infiniteMode;
    public AudioClip tutorialMode;
}
