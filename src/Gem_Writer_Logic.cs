/*
 * Runs a text editor window. It keeps a word count and writes the text to numbered .txt files
 * under Application.persistentDataPath. The first save also places a desktop icon that opens the
 * text. Each share writes a fresh file and stores the text in ReminderHolder.FanficTxt. It then
 * raises the static GemFlag event with "Gem_Writer" and sets a length-tier flag in
 * ReminderHolder.FlagDatabase. The word count and the tier both count runs of characters that are
 * not whitespace.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BrunoMikoski.TextJuicer;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class Gem_Writer_Logic : MonoBehaviour
{
    public GameObject IconPrefab;
    internal GameObject NewDocIcon;
    public GameObject IconSpawnParent;

    public TMPro.TMP_Text WordCountObj;

    WindowMovement WM_Obj;
    public string NewFileName;
    /// <summary>
    /// Starts at 0 for each window and only ever grows. The else branch of AppendString reads it
    /// minus one to find the file last written.
    /// </summary>
    uint NewFileNumber;

    Vector3 NewFilePosition;

    TextAsset NewTextAsset;
    string AssetText;

    StreamWriter NewWriter;

    public RectTransform TextObj;
    public Scrollbar ScrollBarObj;
    public TMPro.TMP_InputField TMP_obj;

    public delegate void GemAction(string AppType);
    public static event GemAction GemFlag;

    bool StartedScrolling;

    public bool Check_It;

    internal TextAsset LatestTextFile;
    // Start is called before the first frame update
    void Start()
    {
        WM_Obj = gameObject.GetComponent<WindowMovement>();
        UpdateWordCount();
        TextObj.localPosition = new Vector3(0.2f, 0, 0);
    }

    void LateUpdate()
    {
        // The count refreshes only on Space or Backspace while this window has focus, so letters
        // typed after the last space are counted later.
        if (WM_Obj.isInFocus)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Backspace))
            {
                UpdateWordCount();
            }
        }
    }

    IEnumerator ScrollToTop()
    {
        float journey = 0f;
        float StartBarLocation = ScrollBarObj.value;
        AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        // True only while the 0.2-second eased scroll back to the top is running.
        StartedScrolling = true;

        while (journey <= 0.2f)
        {
            journey = journey + Time.deltaTime;

            float percent = Mathf.Clamp01(journey / 0.2f);
            float curvePercent = MoveCurve.Evaluate(percent);
            float CurrentLerp = Mathf.Lerp(StartBarLocation, 0, curvePercent);

            ScrollBarObj.value = CurrentLerp;

            yield return null;
        }
        StartedScrolling = false;
    }

    public void SaveFile()
    {
        Debug.Log("Saving text");
        string NewFileString = TMP_obj.text;
        AppendString(NewFileString, false);
    }

    public void ShareFile()
    {
        string NewFileString = TMP_obj.text;
        AppendString(NewFileString, true);
        FanficAssessment(NewFileString);
    }
    void AppendString(string NewFileString, bool SaveOrShare)
    {
        // The first save, and every share, writes a new numbered file under persistentDataPath;
        // later saves take the other branch and rewrite the last file.
        if (LatestTextFile == null || SaveOrShare)
        {
            // The number goes past the files already there, so a new window or run keeps them.
            while (File.Exists(Path.Combine(Application.persistentDataPath, NewFileName + NewFileNumber + ".txt")))
            {
                // Example: if NewFileName is Doc and Doc0.txt and Doc1.txt exist, the loop stops
                // at 2 and Doc2.txt is written.
                NewFileNumber++;
            }
            string MyPath = Path.Combine(Application.persistentDataPath, NewFileName + NewFileNumber + ".txt");

            // FileMode.Create makes the file, or empties it if it exists. The using blocks close
            // the writer and stream before the method goes on.
            using (FileStream fs = File.Open(MyPath, FileMode.Create))
            using (StreamWriter writer = new StreamWriter(fs))
            {
                writer.Write(NewFileString);
            }

            if (!SaveOrShare)
            {
                // A non-null LatestTextFile sends every later plain save to the rewrite branch.
                LatestTextFile = new TextAsset(NewFileString);
                // The icon is first created under the Canvas, then moved under the
                // DesktopIconPanel. It is registered in ReminderHolder.DesktopFiles and opens with
                // the saved text under NewFileName as its title.
                NewDocIcon = Instantiate(IconPrefab, NewFilePosition, Quaternion.identity, GameObject.FindGameObjectWithTag("Canvas").transform);
                ReminderHolder.DesktopFiles.Add(NewDocIcon);
                NewDocIcon.transform.localPosition = NewFilePosition;
                NewDocIcon.transform.localScale = new Vector3(0.4f, 0.6f, 0f);
                NewDocIcon.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
                NewDocIcon.transform.GetChild(0).GetComponent<Text>().text = NewFileName;
                NewDocIcon.GetComponent<IconLauncher>().WindowTitle = NewFileName;
                NewDocIcon.GetComponent<IconLauncher>().TextStringToLaunch = NewFileString;

                IconSpawnParent = GameObject.FindGameObjectWithTag("DesktopIconPanel");

                NewDocIcon.transform.SetParent(IconSpawnParent.transform);

                GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>().PlayGivenSound(6);
            }
            else
            {
                ReminderHolder.FanficTxt = NewFileString;
                // Share writes a file but leaves LatestTextFile alone and creates no icon.
                GemFlag("Gem_Writer");
            }
            // Moves the number past the file just written. Example: the first save writes Doc0.txt
            // and leaves 1, so a later plain save rewrites Doc(1 - 1).txt, which is Doc0.txt.
            NewFileNumber++;
        }
        else
        {
            string MyPath = Path.Combine(Application.persistentDataPath, NewFileName + (NewFileNumber - 1) + ".txt");
            NewWriter = new StreamWriter(MyPath);

            NewWriter.WriteLine(NewFileString);
            NewWriter.Close();
            // File.WriteAllText runs last, so the file ends up holding exactly the text, without
            // the newline WriteLine added.
            File.WriteAllText(MyPath, NewFileString);

            LatestTextFile = new TextAsset(NewFileString);

            // The icon from the first save is pointed at a TextAsset holding the newest text, so
            // it opens what was saved last.
            NewDocIcon.GetComponent<IconLauncher>().TextFileToLaunch = LatestTextFile;
        }
    }

    void UpdateWordCount()
    {
        // Each run of characters that are not whitespace is one word. For example, "Hello,  world
        // !" counts 3.
        System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(TMP_obj.text, @"[\S]+");
        WordCountObj.text = "Words: " + mc.Count.ToString();
    }

    void FanficAssessment(string FanficText)
    {
        // Counts the editor's current text instead of the FanficText argument; the two are the
        // same when called from ShareFile.
        System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(TMP_obj.text, @"[\S]+");
        int WordCount = mc.Count;
        Debug.Log("Word Count: " + WordCount);

        // The tier comes from the word count alone, and sharing again keeps one flag for it: 1500
        // words or more gives Fanfic_Max; 1300 to 1499 gives Fanfic_Med; anything else Fanfic_Min.
        if (WordCount >= 1500)
            ReminderHolder.FlagDatabase["Fanfic_Max"] = 1;
        else if (WordCount >= 1300)
            ReminderHolder.FlagDatabase["Fanfic_Med"] = 1;
        else
            ReminderHolder.FlagDatabase["Fanfic_Min"] = 1;
    }
}
