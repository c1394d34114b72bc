// The host's part of the game: loads the scene named on the command line (a build index or a
// name, 0 when left out), runs a frame, then runs the player's commands from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        string scene = args.Length > 0 ? string.Join(" ", args) : "0";
        if (!Host.Load(scene)) {
            Console.WriteLine("no scene " + scene);
            return;
        }
        Console.WriteLine("scene " + Host.SceneIndex + " loaded: " + Host.SceneName);
        Commands.Run("wait 0.01");

        string line;
        while ((line = Console.ReadLine()) != null) {
            Commands.Run(line);
        }
    }
}
