/*
 * Reads optional "--data" and "--scene" pairs from the arguments, registers four scene builders,
 * loads the chosen scene ("Menu" by default), steps one frame, then runs the player on standard
 * input and output.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: registers the scenes, points Application.dataPath at the data and plays the commands read from standard input
public static class Program
{
    public static void RegisterScenes()
    {
        SceneManager.RegisterScene(0, "Menu", MenuScene.Build);
        SceneManager.RegisterScene(1, "Game", GameScene.Build);
        SceneManager.RegisterScene(2, "EndGame", EndGameScene.Build);
        SceneManager.RegisterScene(3, "Template", TemplateScene.Build);
    }

    public static int Main(string[] args)
    {
        string szScene = "Menu";
        // Stopping at i + 1 skips a trailing flag with no value; ++i consumes the value, so
        // "--scene Game" loads "Game".
        for (int i = 0; i + 1 < args.Length; ++i)
        {
            if (args[i] == "--data")
            {
                Application.dataPath = Path.GetFullPath(args[++i]);
            }
            else if (args[i] == "--scene")
            {
                szScene = args[++i];
            }
        }

        RegisterScenes();
        SceneManager.LoadScene(szScene);
        Player.Frame();
        Player.Run(Console.In, Console.Out);
        return 0;
    }
}
