/*
 * Saves and loads reminder entries kept as children of this object. At Start it reads the save
 * file, if one exists, and creates one prefab instance per stored reminder. AddAllRemindersToList
 * reads every child's fields, joins them with GetLine, writes the result with BinaryWriter and
 * then fades the window out. AddNewReminder adds a blank entry and raises CalendarFlag with
 * "Calendar".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;
using System.IO;
using System.Text;

using System.Linq;

public class Calendar_Logic : MonoBehaviour
{
    public GameObject CalPref;
    public GameObject AppPref;

    internal List<GameObject> RemListLocal;
    public delegate void CalendarAction(string AppType);
    public static event CalendarAction CalendarFlag;
    private Transform CanvasTrans;
    // Start is called before the first frame update
    void Start()
    {
        CanvasTrans = GameObject.FindGameObjectWithTag("Canvas").transform;
        ConvertFileToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadUpReminders(List<GameObject> ReminderList) {
        for (int x = 0; x < ReminderList.Count; x++) {
            ReminderList[x].transform.SetParent(gameObject.transform);
            ReminderList[x].SetActive(true);
        }
    }

    public void AddNewReminder() {
        GameObject Instance = Instantiate(CalPref, transform.localPosition, Quaternion.identity);
        // Only the second SetParent decides the final parent. Scale is reset to 1 afterwards
        // because SetParent keeps world scale by default.
        Instance.transform.SetParent(CanvasTrans);
        Instance.transform.SetParent(gameObject.transform);
        Instance.transform.localScale = new Vector3(1, 1, 1);
        CalendarFlagSender();
    }

    public void AddAllRemindersToList() {
        Debug.Log ("Childcount: " + gameObject.transform.childCount);
        List<Calendar_Event> ReminderEntries = new List<Calendar_Event>();
        // Every child is read as a reminder entry. Children 1 and 2 must hold Dropdowns and child
        // 3 an InputField, or the lookup fails.
        foreach (Transform Child in gameObject.transform) {
            Calendar_Event ReminderEntry = new Calendar_Event() ;
            Debug.Log (Child.GetChild(1).name);
            ReminderEntry.Info[0] = Child.GetChild(1).GetComponent<Dropdown>().value.ToString();
            Debug.Log (Child.GetChild(2).name);
            ReminderEntry.Info[1] = Child.GetChild(2).GetComponent<Dropdown>().value.ToString();
            Debug.Log (Child.GetChild(3).name);
            ReminderEntry.Info[2] = Child.GetChild(3).GetComponent<InputField>().text;
            ReminderEntries.Add(ReminderEntry);
        }
        string LineToConvert = GetLine(ReminderEntries);

        
        // ReminderHolder makes the SaveGame folder when the game starts, so File.Create finds it.
        string DestinationPath = Application.persistentDataPath + "/SaveGame/Reminders";
        // File.Create overwrites any earlier file, so the save holds exactly the current entries.
        // Write(string) adds a length prefix that ReadString uses when loading.
        FileStream Destination = File.Create(DestinationPath);
        BinaryWriter bw = new BinaryWriter(Destination);
        bw.Write(LineToConvert);
        bw.Close();
        
        StartCoroutine(WaitToClose());
    }
    /// <summary>
    /// Example: entries (0, 3, "Buy milk") and (1, 5, "") give "0:3:Buy milk,1:5:".
    /// </summary>
    public static string GetLine(List<Calendar_Event> CalEvents)
        {
            StringBuilder line = new StringBuilder();
            foreach (var item in CalEvents)
            {
                // Produces "a:b:text,a:b:text". A reminder is read back up to the next ',' that
                // starts another "a:b:", so the text may hold ',' and ':'.
                line.Append(item.Info[0]).Append(":").Append(item.Info[1]).Append(":").Append(item.Info[2]).Append(',');
            }
            string ReminderLine = line.ToString();
            // Removes only the last separator, so a text ending in ',' keeps it; an empty list gives
            // an empty string.
            ReminderLine = ReminderLine.Length > 0 ? ReminderLine.Remove(ReminderLine.Length - 1) : ReminderLine;
            return ReminderLine;
        }

        public void ConvertFileToString () {
            string ReminderLine;
            string SaveDest = Application.persistentDataPath + "/SaveGame/Reminders";
            if (File.Exists(SaveDest)) {
                Debug.Log ("Found save file!");
                using FileStream file = File.Open(SaveDest, FileMode.Open);
                BinaryReader br = new BinaryReader(file);
                ReminderLine = br.ReadString();
                Debug.Log ("Found Flags: " + ReminderLine);
                FillReminders(ReminderLine);
            }
        }

        void FillReminders(string f) {
            // Reads three fields per reminder, the text last, so it may be empty or hold ':' and ','.
            // For example, "1:4:Call" gives dropdown values 1 and 4 and the text "Call".
            foreach (string Reminder in System.Text.RegularExpressions.Regex.Split (f, ",(?=[0-9]+:[0-9]+:)").Where(r => r.Length > 0)) {
                // A limit of 3 keeps any later ':' in the text, so "0:3:at 9:30" gives "0", "3"
                // and "at 9:30".
                string[] ReminderFields = Reminder.Split (new char[] { ':' }, 3);
                GameObject Instance = Instantiate(CalPref, Vector3.zero, Quaternion.identity);
                Instance.transform.SetParent(transform);
                Instance.transform.localScale = Vector3.one;
                string AMstring = ReminderFields[0];
                string DayString = ReminderFields[1];
                string ReminderText = ReminderFields[2];
                // The parsed numbers become dropdown indices, matching the Dropdown.value that was
                // saved.
                int AMOrPos = Int32.Parse (AMstring);
                int DayNum = Int32.Parse (DayString);
                Instance.transform.GetChild(1).GetComponent<Dropdown>().value = AMOrPos;
                Instance.transform.GetChild(2).GetComponent<Dropdown>().value = DayNum;
                Instance.transform.GetChild(3).GetComponent<InputField>().text = ReminderText;
            }
        }
    IEnumerator WaitToClose() {
        yield return new WaitForEndOfFrame();
        // Finds the FadeIn exactly four parents up, so a change to the hierarchy depth breaks this
        // lookup.
        transform.parent.parent.parent.parent.GetComponent<FadeIn>().FadeOutStart();
    }
    public void CalendarFlagSender() {
        // When nothing has subscribed, the event is not raised.
        if (CalendarFlag != null) {
            CalendarFlag("Calendar");
        }
    }
}
