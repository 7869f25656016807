/*
 * Each test gets its own working directory, writes archives there as local zip files passed by
 * file URI, builds a scene with Program.BuildScene, sends Start, and checks the label, the games
 * button, the save and fixed folders.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LauncherTests
{
    /// <summary>
    /// Absolute paths, so unlike the working directory they are not reset between tests; tests that
    /// need them create them.
    /// </summary>
    const string Temp = @"C:\Program Files\RizzMaker\temp";
    const string Install = @"C:\Program Files\RizzMaker\RMLauncher";

    public LauncherTests()
    {
        // xUnit builds a new instance for each test, so relative names such as v.zip and
        // LauncherVersion.zip land in a fresh empty folder.
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
    }

    static string Zip(string name, string entry, string content)
    {
        using (ZipArchive zip = ZipFile.Open(name, ZipArchiveMode.Create))
        using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entry).Open()))
            writer.Write(content);
        // The file URI lets the stub request read the archive with File.ReadAllBytes instead of
        // HTTP.
        return new Uri(Path.GetFullPath(name)).AbsoluteUri;
    }

    static string VersionZip(string version)
    {
        // VersionZip("1.1") yields the text "0.1\n1.1", and the tests expect the launcher to act
        // on the "1.1".
        return Zip("v.zip", "RizzMaker-main/LauncherVersion.txt", "0.1\n" + version);
    }

    static GameObject Start(string saved, string versionUrl)
    {
        // The first scene only writes the save, so the label "1.0" checked later must come from
        // the save, not from the "0.0" of the second scene.
        Program.BuildScene(saved, "", "").GetComponent<Player>().SavePlayer();
        GameObject scene = Program.BuildScene("0.0", versionUrl, Zip("l.zip", "RMLauncher.exe", "new"));
        scene.SendMessage("Start");
        return scene;
    }

    [Fact]
    public void SameVersionEnablesGamesAndDeletesArchive()
    {
        GameObject scene = Start("1.0", VersionZip("1.0"));
        Assert.Equal("1.0", scene.GetComponent<Text>().text);
        Assert.True(scene.GetComponent<Button>().enabled);
        Assert.False(File.Exists("LauncherVersion.zip"));
        Assert.False(Directory.Exists(Temp));
    }

    [Fact]
    public void NewerVersionDownloadsLauncherAndSavesIt()
    {
        Start("1.0", VersionZip("1.1"));
        Assert.Equal("new", File.ReadAllText(Path.Combine(Temp, "RMLauncher.exe")));
        PlayerData data = SaveSystem.LoadPlayer();
        Assert.Equal("1.1", data.Version_Launcher);
        Assert.True(data.New_Launcher);
    }

    [Fact]
    public void SaveThatIsNotJsonIsIgnored()
    {
        // File.WriteAllText does not create folders, so this needs the rzz folder to exist
        // already.
        File.WriteAllText(@"C:\Program Files\RizzMaker\RMLauncher\rzz\player.rzz", "not json");
        GameObject scene = Program.BuildScene("0.0", "", "");
        scene.SendMessage("Start");
        Assert.Equal("0.0", scene.GetComponent<Text>().text);
        Assert.Null(SaveSystem.LoadPlayer());
    }

    [Fact]
    public void FailedDownloadChangesNothing()
    {
        // The file is missing, so the stub reports a connection error; the button stays as
        // BuildScene left it.
        GameObject scene = Start("1.0", "file:///nowhere/v.zip");
        Assert.False(scene.GetComponent<Button>().enabled);
        Assert.Equal("1.0", scene.GetComponent<Text>().text);
    }

    [Fact]
    public void NewLauncherIsInstalled()
    {
        Directory.CreateDirectory(Install);
        File.WriteAllText(Path.Combine(Install, "RMLauncher.exe"), "old");
        Directory.CreateDirectory(Temp);
        File.WriteAllText(Path.Combine(Temp, "RMLauncher.exe"), "new");
        GameObject scene = Program.BuildScene("1.1", "", "");
        scene.GetComponent<Player>().New_Launcher = true;
        scene.GetComponent<Player>().SavePlayer();
        scene.SendMessage("Start");
        Assert.False(SaveSystem.LoadPlayer().New_Launcher);
        Assert.Equal("new", File.ReadAllText(Path.Combine(Install, "RMLauncher.exe")));
    }

    [Fact]
    public void LeftoverTempFolderIsRemoved()
    {
        Directory.CreateDirectory(Temp);
        File.WriteAllText(Path.Combine(Temp, "RMLauncher.exe"), "new");
        Start("1.0", "");
        Assert.False(Directory.Exists(Temp));
    }

    [Fact]
    public void QuitRaisesQuitting()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Program.BuildScene("1.0", "", "").GetComponent<RMLauncher>().Quit();
        Assert.True(quit);
    }
}
