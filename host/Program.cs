// Starts the game from its Loader scene on the stand-in engine, as Unity would, and reads what a
// player does from standard input, one line each; see GameHost.Execute for the forms.
using System;
using System.IO;
using UnityEngine;

string persistentDataPath = args.Length > 0 ? args[0]
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program");

GameHost.Start(persistentDataPath);
GameHost.Boot();
Show("start");

string line;
while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
{
    if (line.Trim() == "" || line.StartsWith("#")) continue;
    try
    {
        GameHost.Execute(line);
    }
    catch (Exception exception)
    {
        Console.WriteLine("! " + line + ": " + exception.Message);
    }
    GameHost.Settle();
    Show(line);
}

static void Show(string line)
{
    Console.WriteLine("> " + line + "  [" + ScenesController.GetActiveSceneName() + "]");
    foreach (var text in GameHost.ChangedTexts()) Console.WriteLine("    " + text);
}
