/*
 * Controls the two AudioSources held by Option: BGM for music and SE for effects. It does so
 * through a lazily created shared instance. A coroutine variant switches to a looping track once a
 * lead-in clip's length has passed, and FadeIN raises the music volume until it reaches the user
 * setting.
 */
using System.Collections;
using UnityEngine;

public class Music
{
    private static Music music;

    public static Music GetInstance
    {
        get
        {
            if (music == null)
            {
                // Checks again inside the lock so that two threads arriving together create only
                // one instance.
                lock (syncRoot)
                {
                    if (music == null)
                    {
                        music = new Music();
                    }
                }
            }
            return music;
        }
    }
    private Music()
    {
    }
    private static object syncRoot = new object();
    public static bool isLink = false;
    public void setBGMClip(AudioClip clip, float volume, bool play)
    {
        if (play)
        {
            // Halves the BGM volume on every call, so repeated calls keep lowering it. The
            // one-shot is doubled to compensate: with BGM at 0.8 and a volume of 0.5, the source
            // drops to 0.4 and the one-shot is scaled by 1.0.
            Option.BGM.volume /= 2f;
            Option.BGM.PlayOneShot(clip, volume * 2f);
        }
        else
        {
            // Sets up a looping clip without starting it; FadeIN or the coroutine below calls
            // Play.
            Option.BGM.clip = clip;
            Option.BGM.loop = true;
            Option.BGM.volume = volume;
        }
    }
    public IEnumerator setBGMClip(AudioClip prevClip, AudioClip nextClip, float volume)
    {
        // The delay is measured in scaled time, so the switch to nextClip follows the lead-in's
        // length only at a time scale of 1.
        yield return new WaitForSeconds(prevClip.length);
        Option.BGM.clip = nextClip;
        Option.BGM.loop = true;
        Option.BGM.volume = volume;
        Option.BGM.Play();
        isLink = true;
    }
    public void setSEClip(AudioClip clip, float volume)
    {
        // Replaces the clip on the single SE source, so a new effect stops one still playing.
        Option.SE.clip = clip;
        Option.SE.volume = volume;
        Option.SE.Play();
    }
    public IEnumerator FadeIN()
    {
        Option.BGM.Play();
        while (Option.BGM.volume < Option.BGMVolume)
        {
            // Volume rises by about 1 per second, so fading from 0 to 1 takes about a second; the
            // last step can overshoot BGMVolume slightly.
            Option.BGM.volume += Time.deltaTime;
            yield return null;
        }
    }
}
