// The start: plays Unity's part for the game. Usage:
//   dotnet run --project example -- [ingame] [SandMode|FreeMode|LevelMode] [key=value ...] [Object.Method[:value] ...]
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Saves each key=value argument before any scene exists, so scripts read it from their first
// Awake; a value is stored as int if it parses as one, else as float, else as string: star=30 is
// an int, oil=50.5 a float.
foreach (string pair in args.Where(a => a.Contains('=')))
{
    // With a limit of 2 the split happens at the first '=' only, so the value may itself hold '='.
    string[] kv = pair.Split('=', 2);
    if (int.TryParse(kv[1], out int whole))
    {
        PlayerPrefs.SetInt(kv[0], whole);
    }
    else if (float.TryParse(kv[1], out float number))
    {
        PlayerPrefs.SetFloat(kv[0], number);
    }
    else
    {
        PlayerPrefs.SetString(kv[0], kv[1]);
    }
}
// Arguments equal to a NowGameMode name set the mode; if several are given, the last one wins.
foreach (string mode in args.Where(a => Enum.GetNames(typeof(NowGameMode)).Contains(a)))
{
    ModeInfo.GetSington().gameMode = Enum.Parse<NowGameMode>(mode);
}
if (args.Contains("ingame"))
{
    Scenes.InGame();
}
else
{
    Scenes.Cover();
}
Show("start");
foreach (string click in args.Where(a => a.Contains('.') && !a.Contains('=')))
{
    // The method is the part after the last dot before any ':', so 'A.B.Go:1' calls Go on the
    // object named 'A.B' with 1.
    string[] parts = click.Split(':', 2);
    int dot = parts[0].LastIndexOf('.');
    GameObject target = GameObject.Find(parts[0].Substring(0, dot));
    object value = null;
    if (parts.Length > 1)
    {
        // The value is tried as bool, then int, then float; text that is none of these makes
        // float.Parse throw.
        value = bool.TryParse(parts[1], out bool flag) ? flag : int.TryParse(parts[1], out int whole) ? whole : float.Parse(parts[1]);
    }
    Console.WriteLine("> click " + click);
    // A missing object skips both the click and its Show.
    if (target == null)
    {
        Console.WriteLine("no object " + parts[0].Substring(0, dot) + " in the scene");
        continue;
    }
    target.SendMessage(parts[0].Substring(dot + 1), value);
    Show(click);
}

/// Runs 2 s of frames, then prints what the player would see and hear, and the saved game.
static void Show(string after)
{
    Scenes.Run(2);
    Console.WriteLine("== scene " + Application.loadedLevelName + " after " + after + ", at " + Time.time + " s");
    foreach (GameObject g in Engine.objects)
    {
        // Scale x tells a UITween panel that is shown (1) from one that is hidden (0).
        string line = "  " + g.name + (g.activeSelf ? "" : " (inactive)") + " scale " + g.transform.localScale.x;
        Text text = g.GetComponent<Text>();
        Toggle toggle = g.GetComponent<Toggle>();
        Image image = g.GetComponent<Image>();
        AudioSource audio = g.GetComponent<AudioSource>();
        Rigidbody body = g.GetComponent<Rigidbody>();
        line += text == null ? "" : " text \"" + text.text + "\"";
        line += toggle == null ? "" : " toggle " + (toggle.isOn ? "on" : "off");
        line += image == null ? "" : " fill " + image.fillAmount + (image.enabled ? "" : " (off)");
        line += audio == null ? "" : audio.isPlaying ? " sound playing" : " sound silent";
        line += body == null ? "" : body.isKinematic ? " frozen" : " free";
        Console.WriteLine(line);
    }
    Console.WriteLine("  saved: " + string.Join(", ", Engine.savedGame.Select(p => p.Key + "=" + p.Value)));
}
