/*
 * Reads commands from standard input, a line each, echoes each one, and drives the game by setting
 * Engine's input fields (touch, escape, quit) and then stepping frames with Engine.Frame. Scenes
 * are registered before the first scene is loaded. The loop ends at the end of input or once
 * Engine.quit is set, either by the quit command or by code run during a frame. PlayerPrefs are
 * saved once, after the loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: opens Logo and runs frames for the commands read from standard input, a line
/// each (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The invariant culture makes float.Parse read "0.5" and ToString("0.##") write a dot,
        // whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load("Logo");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, and a blank line is skipped without being
            // echoed.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // The "> " echo lets the output pair each command with what it printed.
            Console.WriteLine("> " + line);
            switch (words[0])
            {
                case "tap":
                    // A tap lasts two frames: one Began and one Ended.
                    Touch(words[1], 2);
                    break;
                case "hold":
                    // The minimum of 2 keeps both a Began and an Ended frame: "hold left 0.01"
                    // gives Frames = round(0.6) = 1, which is raised to 2.
                    Touch(words[1], Math.Max(2, Frames(words[2])));
                    break;
                case "key":
                    // Escape is held for exactly one frame and then cleared.
                    Engine.escape = true;
                    Run(1);
                    Engine.escape = false;
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "type":
                    // When Find prints "no active" and returns null, the ?. skips the assignment.
                    Find(words[1])?.GetComponent<Text>().text = string.Join(" ", words.Skip(2));
                    break;
                case "slide":
                    Find(words[1])?.GetComponent<Slider>().value = float.Parse(words[2]);
                    break;
                case "wait":
                    Run(Frames(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    Engine.quit = true;
                    break;
                default:
                    Console.WriteLine("unknown command");
                    break;
            }
        }
        PlayerPrefs.Save();
    }

    static int Frames(string seconds)
    {
        // Seconds are converted at 60 frames a second, so "1.5" gives 90 frames.
        return (int)Math.Round(float.Parse(seconds) * 60);
    }

    static void Run(int frames)
    {
        // The run stops early if a frame sets Engine.quit.
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.Frame();
    }

    /// <summary>
    /// A touch on one half of the screen: it begins on the first frame and ends on the last.
    /// </summary>
    static void Touch(string side, int frames)
    {
        // Callers pass at least 2 frames, so the first frame is Began, the last is Ended and any
        // between are Stationary.
        for (int i = 0; i < frames; i++)
        {
            Engine.touch = new Touch
            {
                position = new Vector2(side == "left" ? Screen.width / 4 : Screen.width * 3 / 4, Screen.height / 2),
                phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary
            };
            Run(1);
        }
        // Cleared so that later frames see no touch.
        Engine.touch = null;
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        // Prints a note and still returns null, so callers chain on the result with ?.
        if (found == null)
            Console.WriteLine("no active " + name);
        return found;
    }

    /// <summary>
    /// Presses a button that could take the tap: enabled, its image shown, and no canvas group
    /// above it closed to input.
    /// </summary>
    static void Click(string name)
    {
        GameObject target = Find(name);
        Button button = target?.GetComponent<Button>();
        if (button == null)
            return;
        // A missing Image counts as shown.
        bool open = button.enabled && (target.GetComponent<Image>()?.enabled ?? true);
        // Every CanvasGroup on the target or any ancestor must be interactable. The Title menu's
        // buttons, under the Menu group built non-interactable, are refused until a script opens
        // that group.
        for (Transform t = target.transform; t != null; t = t.parent)
            open &= t.GetComponent<CanvasGroup>()?.interactable ?? true;
        if (!open)
        {
            Console.WriteLine(name + " takes no input now");
            return;
        }
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            // An exception from a handler is logged, and the frame below still runs.
            Debug.Log(e);
        }
        // One frame is run so the press takes effect before the next command.
        Run(1);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.sceneName);
        foreach (GameObject shown in Engine.objects.Where(o => o.activeInHierarchy))
        {
            List<string> parts = new List<string>();
            foreach (Component part in shown.GetComponents<Component>())
            {
                // Newlines are escaped so that each object stays on one output line.
                if (part is Text text)
                    parts.Add("\"" + text.text.Replace("\n", "\\n") + "\" a=" + text.color.a.ToString("0.##"));
                else if (part is Image image)
                    parts.Add("image " + image.color + (image.enabled ? "" : " off") + (image.sprite == null ? "" : " " + image.sprite.name));
                else if (part is CanvasGroup group)
                    parts.Add("group a=" + group.alpha.ToString("0.##") + (group.interactable ? " interactable" : ""));
                else if (part is Slider slider)
                    parts.Add("slider " + slider.value.ToString("0.##"));
                else if (part is Button button && !button.enabled)
                    parts.Add("button off");
            }
            // Transform values are printed only where they differ from the default; scale prints
            // only its x.
            RectTransform place = shown.transform;
            if (place.anchoredPosition3D != Vector3.zero)
                parts.Add("at " + place.anchoredPosition3D);
            if (place.position != Vector3.zero)
                parts.Add("pos " + place.position);
            if (place.localScale != Vector3.one)
                parts.Add("scale " + place.localScale.x.ToString("0.##"));
            if (place.rotation.eulerAngles.z != 0)
                parts.Add("turned " + place.rotation.eulerAngles.z.ToString("0"));
            Console.WriteLine("  " + shown.name + " " + string.Join(", ", parts));
        }
        foreach (string label in Engine.labels)
            Console.WriteLine("  label " + label);
        GameObject music = GameObject.Find("Music");
        // Prints one entry per AudioSource on Music, with "-" for a source that has no clip.
        if (music != null)
            Console.WriteLine("  audio " + string.Join(" | ", music.GetComponents<AudioSource>().Select(a => (a.clip?.name ?? "-") + " volume " + a.volume.ToString("0.##") + (a.isPlaying ? " playing" : "") + (a.lastOneShot == null ? "" : ", one shot " + a.lastOneShot))));
    }
}
