using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game as the example does, with a PlayerPrefs file of the test's own, and runs the
/// player's commands through the example, returning what they printed.
/// </summary>
static class Play
{
    static string PrefsFile;

    public static string Start(string scene = "1", string prefs = "")
    {
        PrefsFile = Path.GetTempFileName();
        File.WriteAllText(PrefsFile, prefs.Replace(' ', '\t'));
        return Again(scene);
    }

    // A later start of the game, with the same PlayerPrefs file.
    public static string Again(string scene = "1")
    {
        Host.Reset();
        PlayerPrefs.FilePath = PrefsFile;
        Scenes.Register();
        return Capture(() => Host.Load(scene)) + Do("wait 0.01");
    }

    // Starts the game and enters a coin, then chooses the button controls.
    public static string Playing(string prefs = "") => Start("1", prefs) + Do("press EnterCoin", "wait 0.5", "press Buttons");

    public static string Do(params string[] commands) => Capture(() => Array.ForEach(commands, Commands.Run));

    static string Capture(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try {
            run();
        }
        finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Obj(string name) => Host.Objects.First(o => o.name == name);

    public static GameManager GM => UnityEngine.Object.FindObjectOfType<GameManager>();

    public static ClawController Claw => UnityEngine.Object.FindObjectOfType<ClawController>();
}
