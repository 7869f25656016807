/*
 * Updates the launcher in two runs. With no pending update, it downloads a version archive and
 * compares the last line of its text file with the saved version. On a mismatch it extracts the
 * new build into temp, saves the flag and version, starts that build and quits. The next Start
 * that sees the flag copies temp over the install folder and relaunches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;
using System.Security;

public class RMLauncher : MonoBehaviour
{
    [Header("Extra")]
    public GameObject Target;
    Player _player;
    public Button Button_Games;
    [Header("Launcher")]
    public string Download_Launch_Version;
    public Text Launcher_Version;
    /// <summary>
    /// Kept as a field so that DownloadNewLauncherVersion can save it as the new version.
    /// </summary>
    private string inp_ln;
    public string Download_new_Launcher;

    void Start()
    {
        Screen.SetResolution(1920, 1080, false);

        _player = Target.GetComponent<Player>();
        _player.LoadPlayer();

        Launcher_Version.text = _player.Version_Launcher;

        if (_player.New_Launcher)
        {
            // Cleared before the save below, so the relaunched build takes the normal path instead
            // of copying again.
            _player.New_Launcher = false;
            Directory.Delete(@"C:\Program Files\RizzMaker\RMLauncher", true);
            foreach (string file in Directory.GetFiles(@"C:\Program Files\RizzMaker\temp", "*", SearchOption.AllDirectories))
            {
                // Maps each path relative to temp onto the install folder, for example
                // temp\Data\a.dll becomes RMLauncher\Data\a.dll.
                string target = @"C:\Program Files\RizzMaker\RMLauncher" + file.Substring(@"C:\Program Files\RizzMaker\temp".Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // The install folder was deleted above, so this folder must exist again before
            // SavePlayer writes into it.
            Directory.CreateDirectory(@"C:\Program Files\RizzMaker\RMLauncher\rzz");
            _player.SavePlayer();

            Process proc = new Process
            {
                StartInfo =
                {
                    UseShellExecute = true,
                    FileName = @"C:\Program Files\RizzMaker\RMLauncher\RMLauncher.exe"
                }
            };

            proc.Start();
            Application.Quit();
        }
        else
        {
            // Removing old temp files means the later extraction into temp does not meet existing
            // files, which makes ExtractToDirectory throw.
            if(Directory.Exists(@"C:\Program Files\RizzMaker\temp"))
            {
                Directory.Delete(@"C:\Program Files\RizzMaker\temp", true);
            }
            StartCoroutine(DownloadLauncherVersion());

            
        }
    }
    public void Quit()
    {
        Application.Quit();
    }

    IEnumerator DownloadLauncherVersion()
    {
        using var request = new UnityWebRequest(Download_Launch_Version, "GET");
        request.downloadHandler = new DownloadHandlerFile(Application.dataPath + "/LauncherVersion.zip");
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success)
        {
            if (Directory.Exists(Application.dataPath + "/RizzMaker-main"))
            {
                // The two-argument ExtractToDirectory throws on existing files, so the previous
                // extraction is removed first.
                Directory.Delete(Application.dataPath + "/RizzMaker-main", true);
            }
            System.IO.Compression.ZipFile.ExtractToDirectory(Application.dataPath + "/LauncherVersion.zip", Application.dataPath);
            ReadTextFile(Application.dataPath + "/RizzMaker-main/LauncherVersion.txt");
        }
    }

    void ReadTextFile(string _path)
    {
        StreamReader inp_stm = new StreamReader(_path);

        // Only the last line survives the loop, and an empty file leaves inp_ln at its previous
        // value.
        while (!inp_stm.EndOfStream)
        {
            inp_ln = inp_stm.ReadLine();
        }

        inp_stm.Close();

        StartCoroutine(DeleteCheckVersion());

        Button_Games.enabled = true;

        // Any difference starts the update download, including a null version that was never
        // saved.
        if (_player.Version_Launcher != inp_ln)
        {
            StartCoroutine(DownloadNewLauncherVersion());
        }
        else
        {
            _player.Version_Launcher = inp_ln;
            Launcher_Version.text = _player.Version_Launcher;
        }
    }

    IEnumerator DeleteCheckVersion()
    {
        yield return new WaitForSeconds(.5f);
        File.Delete(Application.dataPath + "/LauncherVersion.zip");
    }

    IEnumerator DownloadNewLauncherVersion()
    {
        if (!Directory.Exists(@"C:\Program Files\RizzMaker\temp"))
        {
            Directory.CreateDirectory(@"C:\Program Files\RizzMaker\temp");
        }
        using var request = new UnityWebRequest(Download_new_Launcher, "GET");
        request.downloadHandler = new DownloadHandlerFile(@"C:\Program Files\RizzMaker\temp\Launcher.zip");
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success)
        {
            System.IO.Compression.ZipFile.ExtractToDirectory(@"C:\Program Files\RizzMaker\temp\Launcher.zip", @"C:\Program Files\RizzMaker\temp");

            // The temp build's Start reads the same fixed player.rzz path, so saving here makes
            // that run perform the copy.
            _player.New_Launcher = true;
            _player.Version_Launcher = inp_ln;
            _player.SavePlayer();

            Process proc = new Process
            {
                StartInfo =
                {
                    UseShellExecute = true,
                    FileName = @"C:\Program Files\RizzMaker\temp\RMLauncher.exe"
                }
            };

            proc.Start();
            Application.Quit();
        }
    }
}
