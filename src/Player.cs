/*
 * Holds the installed launcher version and a pending-update flag, which SaveSystem stores as JSON
 * in player.rzz under the install folder. Start loads that file if it exists, or otherwise creates
 * its folder so that a later SavePlayer can write there.
 */
using UnityEngine;
using System.IO;

public class Player : MonoBehaviour
{
    public string Version_Launcher;
    public bool New_Launcher;
    void Start()
    {
        if (File.Exists(@"C:\Program Files\RizzMaker\RMLauncher\rzz\player.rzz"))
        {
            LoadPlayer();
        }
        else
        {
            Directory.CreateDirectory(@"C:\Program Files\RizzMaker\RMLauncher\rzz");
        }
    }
    private void Update()
    {
        if (File.Exists(@"C:\Program Files\RizzMaker\RMLauncher\rzz\player.rzz"))
        {
            SaveSystem.LoadPlayer();
        }
    }

    public void SavePlayer()
    {
        SaveSystem.SavePlayer(this);
    }

    public void LoadPlayer()
    {
        PlayerData _data = SaveSystem.LoadPlayer();

        if (_data == null)
        {
            return;
        }

        Version_Launcher = _data.Version_Launcher;
        New_Launcher = _data.New_Launcher;
    }

}
