// The start example: plays the engine's part for the Main scene on the stand-in engine (stubs/Engine).
// Usage: dotnet run --project start [save folder]   (default: the stand-in's persistentDataPath)
using System;
using System.IO;
using UnityEngine;

internal static class Program
{
    private static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Application.persistentDataPath = Path.GetFullPath(args[0]);
        }
        EngineHost.LogToConsole = false;
        string save = Path.Combine(Application.persistentDataPath, "PlayerData.json");
        bool hadSave = File.Exists(save);

        // The Main scene is loaded: its objects and their scripts (Awake runs as each is added).
        Application.LoadLevel("Main");
        new GameObject("SceneMain").AddComponent<UI.SceneMain>();
        new GameObject("AppFocusListen").AddComponent<AppFocusListen>();
        EngineHost.RunFrames(30, 1f / 30f);

        Core.ItemManager items = Core.Global.Self.ItemManager;
        Console.WriteLine((hadSave ? "Save read from " + save : "No save in " + Application.persistentDataPath + ": new profile created")
            + " (gold " + items.Golds + ", diamonds " + items.Diamonds + ", warrior's weapon " + Core.Global.Self.warrior.currWeapon.Id + ").");

        // The player leaves the app: the focus loss makes AppFocusListen save; then the app quits.
        EngineHost.SendApplicationFocus(false);
        Application.Quit();
        Console.WriteLine("Saved on focus loss: " + save);
    }
}
