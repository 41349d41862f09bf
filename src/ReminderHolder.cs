using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the camera tagged MainCamera and keeps the game's state across scenes: the story flags,
/// the day, the gray mode and chat switches, and the save under persistentDataPath/SaveGame.
/// </summary>
public class ReminderHolder : MonoBehaviour
{
    public static Dictionary<string, int> FlagDatabase = new Dictionary<string, int>();
    /// <summary>
    /// The day being played; 9 stands for the gray day 4. Each scene sets it, and the scene loader
    /// clears it.
    /// </summary>
    public static int DayNumber;
    public static bool Graymode;
    public static bool ChatOpen;
    public static bool Day4Gray2ndChatOpen;
    public static List<GameObject> DesktopFiles = new List<GameObject>();
    public static GameObject AppWindowObj;
    public static string FanficTxt;

    public delegate void SaveAction();
    public static event SaveAction SaveAllFlagsEvent;

    /// <summary>The day of this scene, handed to DayNumber when the scene starts.</summary>
    public int SceneDayNumber;
    public Sprite DollImg;
    public int DollJudgement;

    void Awake()
    {
        DayNumber = SceneDayNumber;
        // Only a new run starts with no flags, so that is when the saved ones are read back. The
        // save folder is made here too, as Calendar_Logic writes into it.
        if (FlagDatabase.Count == 0)
        {
            ConvertFileToDictionary();
        }
    }

    static string SavePath()
    {
        string SaveFolder = Application.persistentDataPath + "/SaveGame";
        Directory.CreateDirectory(SaveFolder);
        return SaveFolder;
    }

    /// <summary>
    /// Writes the flags as "Name:Value,Name:Value" in the way Calendar_Logic writes its reminders.
    /// </summary>
    public void ConvertDictionaryToString()
    {
        StringBuilder line = new StringBuilder();
        foreach (KeyValuePair<string, int> Flag in FlagDatabase)
        {
            line.Append(Flag.Key).Append(":").Append(Flag.Value).Append(',');
        }
        using (BinaryWriter bw = new BinaryWriter(File.Create(SavePath() + "/Flags")))
        {
            bw.Write(line.ToString().TrimEnd(','));
        }
        Debug.Log("Saved flags: " + line);
    }

    /// <summary>Reads the flags back from the save, making its folder when there is none yet.</summary>
    void ConvertFileToDictionary()
    {
        string SaveDest = SavePath() + "/Flags";
        if (File.Exists(SaveDest))
        {
            string FlagConvert;
            using (BinaryReader br = new BinaryReader(File.Open(SaveDest, FileMode.Open)))
            {
                FlagConvert = br.ReadString();
            }
            string[] FlagListRaw = FlagConvert.Split(new char[] { ':', ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int x = 0; x + 1 < FlagListRaw.Length; x += 2)
            {
                FlagDatabase[FlagListRaw[x]] = Int32.Parse(FlagListRaw[x + 1]);
            }
            Debug.Log("Found Flags: " + FlagConvert);
        }
    }

    /// <summary>
    /// With LoadOrSave false, puts one contact's flags into FlagDatabase as "SENDER_id" (for example
    /// "LAURA_7"), so that the save writes them beside the story flags. Nothing loads them back into
    /// a holder, so true does nothing.
    /// </summary>
    public void SaveOrLoadOneFlagSet(Sender_ID Sender, FlagHolder Holder, bool LoadOrSave)
    {
        if (!LoadOrSave)
        {
            foreach (KeyValuePair<int, int> Flag in Holder.FlagDict)
            {
                FlagDatabase[Sender + "_" + Flag.Key] = Flag.Value;
            }
        }
    }

    public IEnumerator MakeFileThenQuit()
    {
        if (SaveAllFlagsEvent != null)
        {
            SaveAllFlagsEvent();
        }
        ConvertDictionaryToString();
        // The save is written before the frame ends, then the game closes.
        yield return new WaitForEndOfFrame();
        Application.Quit();
    }

    public void DeleteSave()
    {
        if (Directory.Exists(Application.persistentDataPath + "/SaveGame"))
        {
            Directory.Delete(Application.persistentDataPath + "/SaveGame", true);
        }
        FlagDatabase.Clear();
    }

    /// <summary>The Egg Friend download leaves its file in the save.</summary>
    public static void MakeEggFile()
    {
        File.WriteAllText(SavePath() + "/EggFriend", "Egg Friend");
    }

    /// <summary>
    /// Lists the media files found in FilePath, under persistentDataPath, on the children of
    /// MediaList, one file a child; the children left over are hidden.
    /// </summary>
    public static void CheckForMedia(Transform MediaList, string FilePath)
    {
        string MediaFolder = Path.Combine(Application.persistentDataPath, FilePath);
        string[] MediaFiles = Directory.Exists(MediaFolder) ? Directory.GetFiles(MediaFolder).OrderBy(f => f).ToArray() : new string[0];
        for (int x = 0; x < MediaList.childCount; x++)
        {
            MediaList.GetChild(x).gameObject.SetActive(x < MediaFiles.Length);
            if (x < MediaFiles.Length)
            {
                MediaList.GetChild(x).GetComponent<Text>().text = Path.GetFileName(MediaFiles[x]);
            }
        }
    }
}
