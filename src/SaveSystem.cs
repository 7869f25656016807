/*
 * Stores PlayerData as JSON at one fixed path. SavePlayer takes a snapshot of a Player, and
 * LoadPlayer rebuilds the data or returns null.
 */
using UnityEngine;
using System.IO;

public class SaveSystem
{
    public static void SavePlayer(Player player)
    {
        string path = @"C:\Program Files\RizzMaker\RMLauncher\rzz\player.rzz";

        PlayerData data = new PlayerData(player);

        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    public static PlayerData LoadPlayer()
    {
        string path = @"C:\Program Files\RizzMaker\RMLauncher\rzz\player.rzz";
        if (File.Exists(path))
        {
            try
            {
                return JsonUtility.FromJson<PlayerData>(File.ReadAllText(path));
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }
        else
        {

            return null;
        }
    }

}
