/// <summary>
/// The fade time, in seconds, of the tutorial's explanation panel.
/// </summary>
public class BackGround
{
    public static float time = 1f;
}
