/*
 * Runs an in-game command terminal. Each frame, Update waits for Enter while the parent window is
 * focused. It splits a recognised leading prefix off the typed line into PrefixText, looks the
 * rest up in ExecutableCodes and routes by the position of the match. Positions below 10 launch
 * the AppsToLaunch entry at the same position through ExecuteCode, position 23 is handled inline,
 * and any other position runs ExecuteCode's switch of listings, su, help and flag toggles. Every
 * reply is a TerminalTextPref instance parented under this object, after which WaitToScroll eases
 * the scrollbar; the static ReminderHolder state and the GrayMode field decide which reply a
 * command gets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using TMPro;

/// <summary>
/// Terminal behaviour attached to the object that holds the output lines; it also needs an
/// IconLauncher on the same GameObject for every launch path.
/// </summary>
public class Terminal_Logic : MonoBehaviour
{
    /// <summary>
    /// Listeners receive a string tag; the two values raised here are "Terminal_Gem" and
    /// "Terminal".
    /// </summary>
    public delegate void TerminalAction(string AppType);
    /// <summary>
    /// Static, so subscribers hear raises from every Terminal_Logic instance. It is raised when the
    /// app at position 1 launches and when the help command runs.
    /// </summary>
    public static event TerminalAction TerminalFlag;
    /// <summary>
    /// Template for every output line. Each reply calls GetComponent&lt;Text&gt; and
    /// GetComponent&lt;RectTransform&gt; on the instance, so the prefab must carry both.
    /// </summary>
    public GameObject TerminalTextPref;
    public GameObject InputFieldObj;
    /// <summary>
    /// A command's position in this list is its meaning: 0–9 pair with AppsToLaunch, 23 is the chat
    /// command, and the rest select cases in ExecuteCode. Matching is exact and case-sensitive, and
    /// a duplicated string resolves to its first position.
    /// </summary>
    public List<string> ExecutableCodes;
    /// <summary>
    /// Positions 0–9 are launched by matching command positions; 10 and 11 are opened by cases 21
    /// and 24; 12 is opened by the chat paths. The list therefore needs at least 13 entries.
    /// </summary>
    public GameObject[] AppsToLaunch;
    /// <summary>
    /// While true, commands at positions below 10 print a locked error instead of launching. A
    /// correct su on day 9 clears it.
    /// </summary>
    public bool GrayMode;

    /// <summary>
    /// Update reads isInFocus from this every frame, so Start must find it.
    /// </summary>
    private WindowMovement ParentWindow;
    /// <summary>
    /// Target string for the isName predicate; it must be set before any FindIndex(isName) call.
    /// </summary>
    private string FindName;
    /// <summary>
    /// One-entry history: the full raw line from the last Enter, prefix included, restored by the
    /// up arrow.
    /// </summary>
    private string LastEnteredText;
    /// <summary>
    /// Holds the prefix stripped from the current line, or the password for su. Update sets it to
    /// null after every Enter, so it lives for a single command.
    /// </summary>
    private string PrefixText = string.Empty;
    private bool StartScrolling;
    public GameObject ScrollBarObj;
    private float timer = 5;
    /// <summary>
    /// Smooth 0→1 easing used to shape the scrollbar motion.
    /// </summary>
    private AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    // Start is called before the first frame update
    void Start()
    {
        // Climbs exactly four parents to reach the window. If the hierarchy depth changes,
        // GetComponent returns null and the isInFocus read in Update fails.
        ParentWindow = transform.parent.transform.parent.transform.parent.transform.parent.GetComponent<WindowMovement>();
    }

    /// <summary>
    /// Eases the scrollbar value from where it is now to 0 over 0.2 seconds. Example: after 0.1 s,
    /// percent is 0.5 and the EaseInOut curve gives 0.5, so the value sits halfway between the
    /// start and 0.
    /// </summary>
    IEnumerator ScrollToBottomNeo()
    {
        var journey = 0f;
        // The start value is captured once, so the lerp runs between fixed endpoints even as the
        // value changes each frame.
        var StartBarLocation = ScrollBarObj.GetComponent<Scrollbar>().value;
        while (journey <= 0.2f)
        {
            journey = journey + Time.deltaTime;
            // Clamping means the last pass, where journey first exceeds 0.2, evaluates percent 1
            // and lands the value exactly on 0.
            var percent = Mathf.Clamp01(journey / 0.2f);

            var curvePercent = MoveCurve.Evaluate(percent);
            var CurrentLerp = Mathf.Lerp(StartBarLocation, 0f, curvePercent);

            ScrollBarObj.GetComponent<Scrollbar>().value = CurrentLerp;
            yield return null;
        }
    }

    /// <summary>
    /// Delays the ease by 0.1 seconds of scaled time, so the scroll starts a few frames after the
    /// new output line is created.
    /// </summary>
    IEnumerator WaitToScroll()
    {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(ScrollToBottomNeo());
    }

    // Update is called once per frame
    void Update()
    {
        // Enter is ignored unless the owning window has focus, so several terminals do not all
        // react to one key press.
        if (ParentWindow.isInFocus && Input.GetKeyDown(KeyCode.Return))
        {
            var EnteredText = InputFieldObj.GetComponent<InputField>().text;
            // The length check needs at least one character after the prefix. For example, "~.abc"
            // becomes PrefixText "~." with EnteredText "abc", while a bare "~." is left unchanged
            // and looked up whole.
            if ((EnteredText.Length > 2) && (EnteredText.Substring(0, 2) == "~."))
            {
                PrefixText = "~.";
                EnteredText = EnteredText.Substring(2, EnteredText.Length - 2);
                Debug.Log("Entered Text: " + EnteredText);
                Debug.Log("Prefix Text: " + PrefixText);
            } else if ((EnteredText.Length > 2) && (EnteredText.Substring(0, 2) == "su"))
            {
                // Any line starting with "su" and longer than 2 characters becomes the command "su
                // " and carries everything after the third character as the password. For example,
                // "su XYZ" gives PrefixText "XYZ", and "sux" gives an empty PrefixText. A bare
                // "su" skips this branch and is looked up as typed.
                PrefixText = EnteredText.Substring(3, EnteredText.Length - 3);
                EnteredText = "su ";
                Debug.Log("Entered Text: " + EnteredText);
                Debug.Log("Prefix Text: " + PrefixText);
            } else if ((EnteredText.Length > 6) && (EnteredText.Substring(0, 6) == "./Alex"))
            {
                // For example, "./Alex/Applications/X.play" becomes EnteredText
                // "/Applications/X.play" with PrefixText "./Alex". This branch is only reached
                // when the line does not start with "~." or "su".
                PrefixText = "./Alex";
                EnteredText = EnteredText.Substring(6, EnteredText.Length - 6);
                Debug.Log("Entered Text: " + EnteredText);
                Debug.Log("Prefix Text: " + PrefixText);
            }
            else if ((EnteredText.Length > 6) && (EnteredText.Substring(0, 6) == "./John"))
            {
                // Same stripping as the branch above, for the "./John" prefix.
                PrefixText = "./John";
                EnteredText = EnteredText.Substring(6, EnteredText.Length - 6);
                Debug.Log("Entered Text: " + EnteredText);
                Debug.Log("Prefix Text: " + PrefixText);
            }

            Debug.Log("FinalEnteredText: " + EnteredText);
            // Contains guarantees a match, so the FindIndex calls below never return -1.
            if (ExecutableCodes.Contains(EnteredText)) //execute program
            {
                // FindName must be set here, before the FindIndex calls, because isName compares
                // against it.
                FindName = EnteredText;
                Debug.Log("executing command");
                // Positions 0–9 are applications. FindIndex returns the first match, so the order
                // of ExecutableCodes decides the route.
                if (ExecutableCodes.FindIndex(isName) < 10) //if typed code is an index of an app to launch
                {
                    // Outside day 9, an application runs only when typed with the "~." or "./Alex"
                    // prefix; with any other prefix, or none, nothing is printed.
                    if (ReminderHolder.DayNumber != 9)
                    {
                        if (PrefixText == "~." || PrefixText == "./Alex")
                        {
                            // Every reply follows the same pattern: instantiate the prefab at the
                            // terminal's position, set the text, parent it under this object, then
                            // set scale 0.3 and a centred pivot.
                            GameObject ErrText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                            ErrText.GetComponent<Text>().text = "Executing application " + AppsToLaunch[ExecutableCodes.FindIndex(isName)].name;
                            ErrText.transform.SetParent(this.transform);
                            ErrText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                            ErrText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                            // The "Executing application" line is printed first. ExecuteCode may
                            // still print a locked error after it when GrayMode is on.
                            ExecuteCode(ExecutableCodes.FindIndex(isName));
                        }
                    }
                    else if (ReminderHolder.DayNumber == 9 && PrefixText == "./John" && ExecutableCodes.FindIndex(isName) < 10)
                    {
                        // On day 9, applications typed under the "./John" prefix are refused
                        // outright. Under other prefixes not matched here or below, nothing is
                        // printed.
                        GameObject ErrText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                        ErrText.GetComponent<Text>().text = "Application does not exist for this user";
                        ErrText.transform.SetParent(this.transform);
                        ErrText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                        ErrText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    } else if (ReminderHolder.DayNumber == 9 && PrefixText == "./Alex" && ExecutableCodes.FindIndex(isName) < 10)
                    {
                        // On day 9, the "./Alex" prefix is refused with a message naming the app,
                        // read from AppsToLaunch at the same position.
                        GameObject ErrText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                        ErrText.GetComponent<Text>().text = "Unable to launch " + AppsToLaunch[ExecutableCodes.FindIndex(isName)].name + ", only some applications may be launched with current priviliges";
                        ErrText.transform.SetParent(this.transform);
                        ErrText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                        ErrText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    }
                }
                else if (ExecutableCodes.FindIndex(isName) == 23)
                {
                    // Position 23 is handled here instead of in ExecuteCode, because the outcome
                    // depends on ChatOpen, Day4Gray2ndChatOpen and the prefix together.
                    Debug.Log("DayNumber : " + ReminderHolder.DayNumber);
                    Debug.Log("ChatOpen: " + ReminderHolder.ChatOpen);
                    // The first two branches cover every day other than 9, so the later branches
                    // only matter on day 9. The exception is the Day4Gray2ndChatOpen branch with
                    // the "./Alex" prefix, which has no day test but is still only reachable on
                    // day 9.
                    if (ReminderHolder.ChatOpen == true && ReminderHolder.DayNumber != 9)
                    {
                        GameObject ErrorText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                        ErrorText.GetComponent<Text>().text = "Chat window already open for this user [Alex].";
                        ErrorText.transform.SetParent(this.transform);
                        ErrorText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                        ErrorText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    }
                    else if (ReminderHolder.ChatOpen == false && ReminderHolder.DayNumber != 9)
                    {
                        GameObject ErrorText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                        ErrorText.GetComponent<Text>().text = "Chat window accessible through GUI. Please launch this way to avoid errors unless otherwise impossible.";
                        ErrorText.transform.SetParent(this.transform);
                        ErrorText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                        ErrorText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    }
                    else if (ReminderHolder.ChatOpen == false && ReminderHolder.DayNumber == 9 && PrefixText == "./John")
                    {
                        // On day 9, with no chat open and the "./John" prefix, it prints a message
                        // and launches AppsToLaunch[12] through the IconLauncher.
                        GameObject ErrorText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                        ErrorText.GetComponent<Text>().text = "Opening M.Net Chat session for John...";
                        ErrorText.transform.SetParent(this.transform);
                        ErrorText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                        ErrorText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                        gameObject.GetComponent<IconLauncher>().WindowToLaunch = AppsToLaunch[12];
                        // The window title is the asset name with underscores turned into spaces;
                        // for example, "Some_App" becomes "Some App".
                        string CorrectedWindowTitle = AppsToLaunch[12].name.Replace("_", " ");
                        gameObject.GetComponent<IconLauncher>().WindowTitle = CorrectedWindowTitle;
                        gameObject.GetComponent<IconLauncher>().LaunchWindow();
                    }
                    else if (ReminderHolder.Day4Gray2ndChatOpen == false && ReminderHolder.DayNumber == 9 && PrefixText == "./Alex")
                    {
                        // On day 9, with the "./Alex" prefix and the second chat not yet open, it
                        // launches the same window as above but prints a warning first.
                        GameObject ErrorText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                        ErrorText.GetComponent<Text>().text = "Opening M.Net Chat session for Alex... Error! Some outbound connections may be refused due to permissions errors!";
                        ErrorText.transform.SetParent(this.transform);
                        ErrorText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                        ErrorText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                        gameObject.GetComponent<IconLauncher>().WindowToLaunch = AppsToLaunch[12];
                        string CorrectedWindowTitle = AppsToLaunch[12].name.Replace("_", " ");
                        gameObject.GetComponent<IconLauncher>().WindowTitle = CorrectedWindowTitle;
                        gameObject.GetComponent<IconLauncher>().LaunchWindow();
                    }
                    else if (ReminderHolder.Day4Gray2ndChatOpen == true && PrefixText == "./Alex")
                    {
                        // When the second chat is already open, it toggles that chat's visibility
                        // through IconLauncher before reporting that the window is open.
                        gameObject.GetComponent<IconLauncher>().ChatToggleVisible();
                        GameObject ErrorText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                        ErrorText.GetComponent<Text>().text = "Chat window already open for this user [Alex].";
                        ErrorText.transform.SetParent(this.transform);
                        ErrorText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                        ErrorText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    }
                    else if(ReminderHolder.ChatOpen == true)
                    {
                        // Last fallback: an open chat under any other prefix. With no prefix match
                        // and no open chat, nothing is printed.
                        GameObject ErrorText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                        ErrorText.GetComponent<Text>().text = "Chat window already open for this user [John].";
                        ErrorText.transform.SetParent(this.transform);
                        ErrorText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                        ErrorText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    }
                }
                else //if typed code is an index of a not-app command
                {
                    // Positions 10 and up, other than 23, go straight to ExecuteCode, which
                    // ignores the prefix except in the su case.
                    ExecuteCode(ExecutableCodes.FindIndex(isName));
                }
                // Every recognised command scrolls, even one that printed nothing.
                StartCoroutine(WaitToScroll());
            }

            else
            {
                // Unknown commands always produce a line. Its wording switches at DayNumber 4 from
                // a directory error to a pointer toward help.
                GameObject ErrText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                if (ReminderHolder.DayNumber < 4)
                {
                    ErrText.GetComponent<Text>().text = "ERROR: INVALID DIRECTORY. APPLICATION NOT FOUND IN THIS USER'S DIRECTORY.";
                }
                else
                {
                    ErrText.GetComponent<Text>().text = "ERROR: INVALID COMMAND. Use 'help' command to learn how to navigate terminal.";
                }
                ErrText.transform.SetParent(this.transform);
                ErrText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                ErrText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                StartCoroutine(WaitToScroll());
            }
            // The history is read from the field, not from EnteredText, so it keeps the prefix and
            // the up arrow restores the line exactly as typed.
            LastEnteredText = InputFieldObj.GetComponent<InputField>().text;
            InputFieldObj.GetComponent<InputField>().text = null; // reset input field 
            // Re-activating the field keeps keyboard focus in the terminal after Enter, so the
            // next command can be typed straight away.
            InputFieldObj.GetComponent<InputField>().ActivateInputField();
            // Clearing here stops a prefix from one command leaking into the next.
            PrefixText = null;
        }

        // Unlike Enter, the up arrow is not gated on window focus.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            InputFieldObj.GetComponent<InputField>().text = LastEnteredText;
        }
    }

    /// <summary>
    /// Predicate for List.FindIndex: true only for the exact string stored in FindName, so FindName
    /// must be set before each search.
    /// </summary>
    bool isName(string name)
    {
        return name == FindName;
    }

    /// <summary>
    /// Acts on a command position. Positions below 10 launch or refuse an application depending on
    /// GrayMode, and higher positions pick a switch case that prints a listing, runs su or help,
    /// opens a file window or toggles a flag.
    /// </summary>
    void ExecuteCode(int PassedIndex)
    {

        Debug.Log("PassedIndex: " + PassedIndex + " Graymode: " + GrayMode);
        // AppsToLaunch is indexed by the same position as the command, so both lists must stay
        // aligned for 0–9.
        if ((PassedIndex < 10) && !GrayMode) // launch app 
        {
            gameObject.GetComponent<IconLauncher>().WindowToLaunch = AppsToLaunch[PassedIndex];
            string CorrectedWindowTitle = AppsToLaunch[PassedIndex].name.Replace("_", " ");
            gameObject.GetComponent<IconLauncher>().WindowTitle = CorrectedWindowTitle;
            gameObject.GetComponent<IconLauncher>().LaunchWindow();
            // Launching position 1 also raises TerminalFlag with "Terminal_Gem".
            if (PassedIndex == 1) //gem writer
            {
                TerminalFlag("Terminal_Gem");
            }
        }
        else if ((PassedIndex < 10) && GrayMode) 
        {
            // In gray mode, applications stay locked. From day 4 on, the message points to the su
            // command.
            GameObject ErrorText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
            if (ReminderHolder.DayNumber < 4)
            {
                ErrorText.GetComponent<Text>().text = "ERROR: THIS APPLICATION IS LOCKED.";
            }
            else
            {
                ErrorText.GetComponent<Text>().text = "ERROR: LOCKED DIRECTORY. ENSURE THIS IS AVAILABLE FOR THE CURRENT USER. USE 'su PASSWORD' COMMAND TO UNLOCK.";
            }
            ErrorText.transform.SetParent(this.transform);
            ErrorText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            ErrorText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        }
        else //other commands
        {
            // A position with no case here, such as one outside 10–30, does nothing and prints no
            // line.
            switch (PassedIndex)
            {
                // The root listing marks the second directory as locked only when GrayMode is off.
                case 10:
                    Debug.Log("ls should be here");
                    GameObject LsStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (!GrayMode)
                    {
                        LsStringText.GetComponent<Text>().text = ">ls   /Alex   /John[LOCKED]";
                    } else
                    {
                        LsStringText.GetComponent<Text>().text = ">ls   /Alex   /John";
                    }
                    LsStringText.transform.SetParent(this.transform);
                    LsStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                // Fixed listing of the applications directory under the "/Alex" path; it does not
                // depend on day or mode.
                case 11:
                    GameObject LsAlxAppStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    LsAlxAppStringText.GetComponent<Text>().text = ">ls /Alex/Applications   /Doll_Atelier.play   /Gem_Writer.play   /Love_Letter.play   /M.Net_Browser.play   /M.Net_Chat.play   "
                        + "/Kitty_Friend.Play   /Friendly_Reminder.play   /Splendid_View.play   /Terminal.play   /Wallpapers.play";
                    LsAlxAppStringText.transform.SetParent(this.transform);
                    LsAlxAppStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsAlxAppStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 12:
                    GameObject LsAlxDocStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    LsAlxDocStringText.GetComponent<Text>().text = ">ls /Alex/Documents   /Test_Text.txt   /PGLF_Fanfic.txt";
                    LsAlxDocStringText.transform.SetParent(this.transform);
                    LsAlxDocStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsAlxDocStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 13:
                    GameObject LsAlxPicStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    LsAlxPicStringText.GetComponent<Text>().text = ">ls /Alex/Pictures   /Hikari Mitsugi.jpg";
                    LsAlxPicStringText.transform.SetParent(this.transform);
                    LsAlxPicStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsAlxPicStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                // Both branches print the same listing, so this output does not depend on
                // GrayMode.
                case 14:
                    GameObject LsAlxTreeStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (!GrayMode)
                    {
                        LsAlxTreeStringText.GetComponent<Text>().text = ">ls /Alex   /Applications   /Documents   /Pictures";
                    }
                    else
                    {
                        LsAlxTreeStringText.GetComponent<Text>().text = ">ls /Alex   /Applications   /Documents   /Pictures";
                    }
                    LsAlxTreeStringText.transform.SetParent(this.transform);
                    LsAlxTreeStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsAlxTreeStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                // This case and cases 17–21 and 24 share one gate: the "/John" content is shown
                // only on day 9, and on other days a locked-directory or locked-file error is
                // printed.
                case 15:
                    GameObject LsJohTreeStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.DayNumber == 9)
                    {
                        LsJohTreeStringText.GetComponent<Text>().text = ">ls /John   /Applications   /Documents";
                    }
                    else
                    {
                        LsJohTreeStringText.GetComponent<Text>().text = "ERROR: LOCKED DIRECTORY. ENSURE THIS IS AVAILABLE FOR THE CURRENT USER. USE 'su PASSWORD' COMMAND TO UNLOCK.";
                    }
                    LsJohTreeStringText.transform.SetParent(this.transform);
                    LsJohTreeStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsJohTreeStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                // Handles su: PrefixText holds the password that Update cut from the typed line.
                case 16:
                    GameObject SuText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    // The comparison is exact and case-sensitive, and it only succeeds on day 9.
                    if (ReminderHolder.DayNumber == 9 && PrefixText == "ALEX")
                    {
                        // The ContainsKey guard stops Dictionary.Add from throwing when su
                        // succeeds a second time.
                        if(!ReminderHolder.FlagDatabase.ContainsKey("Admin"))
                        {
                            ReminderHolder.FlagDatabase.Add("Admin", 1);
                        }
                        // Clearing GrayMode unlocks application positions below 10 for later
                        // commands.
                        GrayMode = false;
                        // Writes a text file to the player's real desktop folder before the reply
                        // is printed.
                        WriteToDesktop();
                        SuText.GetComponent<Text>().text = ">su ALEX   PASSWORD CORRECT. USER PASSWORD FILE IS NOW ON Y O U R DESKTOP.";
                    } 
                    else if (ReminderHolder.DayNumber == 9 && PrefixText != "ALEX")
                    {
                        // A wrong password is echoed back in the reply.
                        SuText.GetComponent<Text>().text = ">su " + PrefixText + "   PASSWORD INCORRECT. NOTE: PASSWORD IS CASE-SENSITIVE.";
                    } 
                    else 
                    {
                        SuText.GetComponent<Text>().text = "ERROR: CANNOT CHANGE USER PRIVILEGES ON NON-ADMIN ACCOUNT";  
                    }
                    SuText.transform.SetParent(this.transform);
                    SuText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    SuText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    // Clearing PrefixText keeps the password from being seen by later code in this
                    // call. Update also sets PrefixText to null afterwards.
                    PrefixText = string.Empty; //reset prefixtext to prevent random switching in the future!
                    break;
                case 17:
                    GameObject LsJohAppsStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.DayNumber == 9)
                    {
                        LsJohAppsStringText.GetComponent<Text>().text = ">ls /John/Applications   [empty]";
                    }
                    else
                    {
                        LsJohAppsStringText.GetComponent<Text>().text = "ERROR: LOCKED DIRECTORY. ENSURE THIS IS AVAILABLE FOR THE CURRENT USER. USE 'su PASSWORD' COMMAND TO UNLOCK.";
                    }
                    LsJohAppsStringText.transform.SetParent(this.transform);
                    LsJohAppsStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsJohAppsStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 18:
                    GameObject LsJohDocStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.DayNumber == 9)
                    {
                        LsJohDocStringText.GetComponent<Text>().text = ">ls /John/Documents   /work   /other";
                    }
                    else
                    {
                        LsJohDocStringText.GetComponent<Text>().text = "ERROR: LOCKED DIRECTORY. ENSURE THIS IS AVAILABLE FOR THE CURRENT USER. USE 'su PASSWORD' COMMAND TO UNLOCK.";
                    }
                    LsJohDocStringText.transform.SetParent(this.transform);
                    LsJohDocStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsJohDocStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 19:
                    GameObject LsJohWorkDocStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.DayNumber == 9)
                    {
                        LsJohWorkDocStringText.GetComponent<Text>().text = ">ls /John/Documents/work   proposal.txt";
                    }
                    else
                    {
                        LsJohWorkDocStringText.GetComponent<Text>().text = "ERROR: LOCKED DIRECTORY. ENSURE THIS IS AVAILABLE FOR THE CURRENT USER. USE 'su PASSWORD' COMMAND TO UNLOCK.";
                    }
                    LsJohWorkDocStringText.transform.SetParent(this.transform);
                    LsJohWorkDocStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsJohWorkDocStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 20:
                    GameObject LsJohOtherDocStringText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.DayNumber == 9)
                    {
                        LsJohOtherDocStringText.GetComponent<Text>().text = ">ls /John/Documents/other   REMINDER.txt";
                    }
                    else
                    {
                        LsJohOtherDocStringText.GetComponent<Text>().text = "ERROR: LOCKED DIRECTORY. ENSURE THIS IS AVAILABLE FOR THE CURRENT USER. USE 'su' COMMAND TO UNLOCK.";
                    }
                    LsJohOtherDocStringText.transform.SetParent(this.transform);
                    LsJohOtherDocStringText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    LsJohOtherDocStringText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                // On day 9, this opens AppsToLaunch[10] as a window; on other days it reports a
                // locked file.
                case 21:
                    GameObject Reminder_Txt = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.DayNumber == 9)
                    {
                        Reminder_Txt.GetComponent<Text>().text = "Launching text file in Gem Writer...";
                        gameObject.GetComponent<IconLauncher>().WindowToLaunch = AppsToLaunch[10];
                        string CorrectedWindowTitle = AppsToLaunch[10].name.Replace("_", " ");
                        gameObject.GetComponent<IconLauncher>().WindowTitle = CorrectedWindowTitle;
                        gameObject.GetComponent<IconLauncher>().LaunchWindow();
                    }
                    else
                    {
                        Reminder_Txt.GetComponent<Text>().text = "ERROR: LOCKED FILE. ENSURE THIS IS AVAILABLE FOR THE CURRENT USER. USE 'su' COMMAND TO UNLOCK.";
                    }
                    Reminder_Txt.transform.SetParent(this.transform);
                    Reminder_Txt.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    Reminder_Txt.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 22:
                    // Shown for the command at position 22, whose reply asks for a password after
                    // su.
                    GameObject SuNoPassText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    SuNoPassText.GetComponent<Text>().text = ">su   ERROR: NO PASSWORD ENTERED. ENTER ADMIN PASSWORD AS FOLLOWS: 'su PASSWORD'";
                    SuNoPassText.transform.SetParent(this.transform);
                    SuNoPassText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    SuNoPassText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                // Opens AppsToLaunch[12] with a fixed title ending in " [ERROR]" instead of one
                // derived from the asset name, and prints no text line.
                case 23: 
                    gameObject.GetComponent<IconLauncher>().WindowToLaunch = AppsToLaunch[12];
                    string ChatWindowTitle = "M.Net Chat" + " [ERROR]";
                    gameObject.GetComponent<IconLauncher>().WindowTitle = ChatWindowTitle;
                    gameObject.GetComponent<IconLauncher>().LaunchWindow();
                    break;
                // On day 9, this opens AppsToLaunch[11] as a window, gated the same way as case
                // 21.
                case 24:
                    GameObject TextJohnContact = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.DayNumber == 9)
                    {
                        TextJohnContact.GetComponent<Text>().text = "Launching text file in Gem Writer...";
                        gameObject.GetComponent<IconLauncher>().WindowToLaunch = AppsToLaunch[11];
                        string CorrectedWindowTitle = AppsToLaunch[11].name.Replace("_", " ");
                        gameObject.GetComponent<IconLauncher>().WindowTitle = CorrectedWindowTitle;
                        gameObject.GetComponent<IconLauncher>().LaunchWindow();
                    }
                    else
                    {
                        TextJohnContact.GetComponent<Text>().text = "ERROR: LOCKED FILE. ENSURE THIS IS AVAILABLE FOR THE CURRENT USER. USE 'su' COMMAND TO UNLOCK.";
                    }
                    TextJohnContact.transform.SetParent(this.transform);
                    TextJohnContact.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    TextJohnContact.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                // Prints the help text and raises TerminalFlag with "Terminal".
                case 25:
                    GameObject HelpText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    HelpText.GetComponent<Text>().text = ">help   'ls /Directory': (As in LIST, not IS) Lists the files/folders in the current directory. " +
                        "  './User/Directory/App.play': Runs the specified application." +
                        "  'su Password': Unlocks admin privileges and prints out user passwords to a file.";
                    HelpText.transform.SetParent(this.transform);
                    HelpText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    HelpText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    TerminalFlag("Terminal");
                    break;
                // Sets the reply text only when the "Admin" flag set by a successful su exists.
                // Otherwise the line is still added, carrying whatever text the prefab holds.
                case 30:
                    GameObject DesktopHintText = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.FlagDatabase.ContainsKey("Admin"))
                    {
                        DesktopHintText.GetComponent<Text>().text = ">No. It is not on your desktop. It is on YOURS.";
                    }
                    DesktopHintText.transform.SetParent(this.transform);
                    DesktopHintText.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    DesktopHintText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                // Cases 26–29 each toggle a flag in FlagDatabase: a present key is removed, and an
                // absent one is added with value 1. The check before Add avoids the duplicate-key
                // exception. The reply text reports which way the toggle went.
                case 26:
                    GameObject ProtoGirlCheat = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.FlagDatabase.ContainsKey("ProtoGirl"))
                    {
                        ReminderHolder.FlagDatabase.Remove("ProtoGirl");
                        ProtoGirlCheat.GetComponent<Text>().text = ">./ProtoGirl.play    Whoa, too fast! Let's slow down!";
                    } else
                    {
                        ReminderHolder.FlagDatabase.Add("ProtoGirl", 1);
                        ProtoGirlCheat.GetComponent<Text>().text = ">./ProtoGirl.play    This ought to speed things up!";
                        
                    }
                    ProtoGirlCheat.transform.SetParent(this.transform);
                    ProtoGirlCheat.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    ProtoGirlCheat.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 27:
                    GameObject CutiePatootieCheat = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.FlagDatabase.ContainsKey("CutiePatootie"))
                    {
                        ReminderHolder.FlagDatabase.Remove("CutiePatootie");
                        CutiePatootieCheat.GetComponent<Text>().text = ">./CutiePatootie.play    TOO STYLISH, GOING BACK";
                    }
                    else
                    {
                        ReminderHolder.FlagDatabase.Add("CutiePatootie", 1);
                        CutiePatootieCheat.GetComponent<Text>().text = ">./CutiePatootie.play    Time to get stylish!";

                    }
                    CutiePatootieCheat.transform.SetParent(this.transform);
                    CutiePatootieCheat.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    CutiePatootieCheat.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 28:
                    GameObject BigHeadCheat = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.FlagDatabase.ContainsKey("BigHead"))
                    {
                        ReminderHolder.FlagDatabase.Remove("BigHead");
                        BigHeadCheat.GetComponent<Text>().text = ">./BigHead.play    You're no fun...";
                    }
                    else
                    {
                        ReminderHolder.FlagDatabase.Add("BigHead", 1);
                        BigHeadCheat.GetComponent<Text>().text = ">./BigHead.play    EVERY game needs a big head mode.";

                    }
                    BigHeadCheat.transform.SetParent(this.transform);
                    BigHeadCheat.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    BigHeadCheat.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
                case 29:
                    // Same toggle as cases 26–28, applied to the "Track44" key.
                    GameObject Track44Cheat = Instantiate(TerminalTextPref, transform.position, Quaternion.identity);
                    if (ReminderHolder.FlagDatabase.ContainsKey("Track44"))
                    {
                        ReminderHolder.FlagDatabase.Remove("Track44");
                        Track44Cheat.GetComponent<Text>().text = ">./Track44.play    You give up this power over the wired? Fool...";
                    }
                    else
                    {
                        ReminderHolder.FlagDatabase.Add("Track44", 1);
                        Track44Cheat.GetComponent<Text>().text = ">./Track44.pLAINLET'SALLLOVELAINLET'SALLLOVELAINLET'SALLLOVELAINLET'SALLLOVELAIN" +
                            "     A different encounter with your father awaits you in the wired.";

                    }
                    Track44Cheat.transform.SetParent(this.transform);
                    Track44Cheat.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    Track44Cheat.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    break;
            }
        }
    }

    /// <summary>
    /// Writes a fixed string to a fixed file name on the current user's desktop.
    /// </summary>
    public void WriteToDesktop()
    {
        string Contents = "becauseiloveyou";
        // Asks the OS for the desktop folder of the account running the game, so the file appears
        // outside the game.
        string desktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
        // Path.Combine inserts the platform's directory separator between the folder and the file
        // name.
        string filePath = Path.Combine(desktopPath, "John's Password.txt");
        Debug.Log(filePath);
        // FileMode.Create overwrites any existing file of that name. The using blocks flush and
        // close the writer, then the stream, even if the write throws.
        using (FileStream fs = File.Open(filePath, FileMode.Create))
        using (StreamWriter sw = new StreamWriter(fs))
        {
            sw.Write(Contents);
        }
    }
}
