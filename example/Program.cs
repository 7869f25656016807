// Does the Unity engine's part, as the launcher's scene would: builds the scene, sends Start and one Update,
// shows the screen and takes Enter as the click on the Quit button.
// Usage: <version> <version archive URL> <launcher archive URL>
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static GameObject BuildScene(string version, string versionUrl, string launcherUrl)
    {
        GameObject scene = new GameObject();
        scene.AddComponent<Player>().Version_Launcher = version;
        RMLauncher launcher = scene.AddComponent<RMLauncher>();
        launcher.Target = scene;
        launcher.Download_Launch_Version = versionUrl;
        launcher.Download_new_Launcher = launcherUrl;
        launcher.Launcher_Version = scene.AddComponent<Text>();
        launcher.Button_Games = scene.AddComponent<Button>();
        launcher.Button_Games.enabled = false;
        return scene;
    }

    static void Main(string[] args)
    {
        bool quit = false;
        Application.quitting += () => { quit = true; Console.WriteLine("Quit"); };
        GameObject scene = BuildScene(args[0], args[1], args[2]);
        scene.SendMessage("Start");
        scene.SendMessage("Update");
        Console.WriteLine("Launcher_Version: " + scene.GetComponent<Text>().text);
        Console.WriteLine("Button_Games enabled: " + scene.GetComponent<Button>().enabled);
        if (!quit)
        {
            Console.ReadLine();
            scene.GetComponent<RMLauncher>().Quit();
        }
    }
}
