/// <summary>
/// Scene names that the code loads by enum.
/// </summary>
public enum SceneNameList
{
    LoadingScene,
    TutorialSelect,
    TutorialMode
}
