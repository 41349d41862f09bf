/*
 * Turns clicks on a desktop icon or toolbar button into actions on windows. OnLauncherClick only
 * records clicks, and Update with ClickTimer turns two clicks within half a second into
 * LaunchWindow. LaunchWindow opens a browser page for Link buttons, or otherwise a new app window
 * at most once per two seconds. LaunchApp places the new window near the window last in focus and
 * applies chat rules kept in ReminderHolder's shared flags, then titles, scales, parents and fills
 * it. The other public methods act on MenuManager's current window, the browser bar or the
 * Neko-tagged object. Start must run first, since it caches the canvas, focus container, system
 * bar and sound list.
 */
using System.Collections.Generic; // needed to call Lists
using UnityEngine.UI; // 2-20-21 added for changing text for envelope
using UnityEngine;

public class IconLauncher : MonoBehaviour
{
    public GameObject WindowToLaunch; // Gets defined as some window premade. Based on whether this is set or not, one of two ways of spawning the window will happen.

    public GameObject[] WindowsForDays; // Gets defined if multiple applications from the same icon is meant to be shown. Different from the above by being an array, and by being searched differently.
    internal GameObject DuplicateWindow; // Launcher gets the currently active window, then spawns a clone of it. This clone should only spawn if WindowToLaunch is not given as an argument.
    /// <summary>
    /// Set in Start to the WindowToLaunch prefab, so WindowDuplicator has something to clone when
    /// MenuManager reports no current window.
    /// </summary>
    internal GameObject DefaultWindow; // Window to duplicate when no window is currently open.
    /// <summary>
    /// Per-launcher flag set on each chat this launcher opens; only the day 9 gray chat check reads
    /// it, while ReminderHolder.ChatOpen is the flag shared by all launchers.
    /// </summary>
    private bool ChatAlreadyOpen; // Variable to say if the Chat window is already open or not.
    public bool LoadASync;
    public string WindowTitle; // Defines if the spawned window title will be changed. 

    /// <summary>
    /// Raised right after a chat window is created, before it is moved to its docked local
    /// position.
    /// </summary>
    public static event ChatAlreadyOpenAction ChatJustOpenedEvent;
    public delegate void ChatAlreadyOpenAction();

    /// <summary>
    /// Raised when a chat launch is refused, and by ChatToggleVisible.
    /// </summary>
    public static event ChatAlreadyOpenAction ChatToggleVisibleEvent;

    /// <summary>
    /// Link makes LaunchWindow load a page through the enclosing window's Panel_Logic; any other
    /// value creates an app window through LaunchApp.
    /// </summary>
    public Button_Type ButtonType;
    /// <summary>
    /// When both are set, LaunchApp uses this text file and ignores TextStringToLaunch.
    /// </summary>
    public TextAsset TextFileToLaunch;
    internal string TextStringToLaunch;
    public Sprite ImageFileToLaunch;
    public List<GameObject> GameObjectsToLaunch;

    /// <summary>
    /// Cached in Start by object name; the window methods below depend on these objects existing.
    /// </summary>
    Transform SMBObj;
    Transform CanvasTransform;
    Transform CanvasWIFTransform;
    /// <summary>
    /// Nearest ancestor tagged Window, found by SetBBO; it stays null until a lookup succeeds.
    /// </summary>
    GameObject BrowserBarObj;

    /// <summary>
    /// Seconds since the first click; a second click must land before this reaches
    /// DoubleClickCountdown (0.5).
    /// </summary>
    float DoubleClickCountup;
    float DoubleClickCountdown = 0.5f;
    bool DragStarted;
    bool FirstTimeClicked;
    bool SecondTimeClicked;

    /// <summary>
    /// Launch cooldown in seconds, set to 2 by LaunchWindow and counted down in Update.
    /// </summary>
    float WindowLaunchedTimer;

    /// <summary>
    /// The window a new app window is offset from; it keeps its value between launches.
    /// </summary>
    internal GameObject PreviousWindowObj;
    /// <summary>
    /// Last window this launcher created; a refused chat moves it back to its docked position.
    /// </summary>
    GameObject CreatedWindow;

    AudioList SFXObj;

    void Start()
    {
        CanvasTransform = GameObject.Find("Canvas").transform;
        CanvasWIFTransform = GameObject.Find("Window_In_Focus").transform;
        SMBObj = GameObject.Find("System_Bar").transform;

        DefaultWindow = WindowToLaunch;
        SFXObj = GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>();
        // Only Link buttons look up the browser bar here; BackPage and ForwardPage find it on
        // first use for other buttons.
        if(ButtonType == Button_Type.Link)
        {
            SetBBO();
        }
    }

    private void SetBBO()
    {
        // Walks up from this object, itself included, to the first transform tagged Window. The
        // loop ends when a transform has no parent, so the root is never tested, and it ends early
        // once a match is stored.
        Transform CurrentTransform = gameObject.transform;
        while (CurrentTransform.parent != null && BrowserBarObj == null)
        {
            if (CurrentTransform.tag == "Window")
            {
                BrowserBarObj = CurrentTransform.gameObject;
            }
            CurrentTransform = CurrentTransform.parent.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The timer runs only during the half-second after a first click; ClickTimer performs the
        // reset on the frame the count reaches the limit.
        if (FirstTimeClicked == true && DoubleClickCountup < DoubleClickCountdown)
        {
            ClickTimer();
        }
        // The cooldown drops by the elapsed time, so from 2 it lasts two seconds at any frame rate.
        if (WindowLaunchedTimer > 0)
        {
            WindowLaunchedTimer -= Time.deltaTime;
        } else
        {
            // Clamps any overshoot below zero so the cooldown reads exactly zero between launches.
            WindowLaunchedTimer = 0;
        }
    }

    public void LaunchWindow()
    {
        // Page loads skip the cooldown. App launches need it under 0.01 s and restart it at 2, so
        // repeated double clicks reach LaunchApp at most once per two seconds.
        if(ButtonType == Button_Type.Link)
        {
            LaunchPanel();
        } else
        {
            if (WindowLaunchedTimer <= 0.01f)
            {
                WindowLaunchedTimer = 2;
                LaunchApp();
            }
        }
        
    }

    void ClickTimer()
    {
        // Example: a first click at 0 s and a second at 0.3 s give a count under 0.5 on the next
        // frame, so LaunchWindow runs and only the second-click flag clears. A third click before
        // 0.5 s calls LaunchWindow again, which the cooldown absorbs for apps. A second click at
        // 0.6 s comes after the reset at 0.5 s has cleared both flags, so OnLauncherClick takes it
        // as a new first click.
        if (FirstTimeClicked == true)
        {
            DoubleClickCountup += Time.deltaTime;
            if (SecondTimeClicked == true && DoubleClickCountup < DoubleClickCountdown)
            {
                LaunchWindow();
                SecondTimeClicked = false;
            }
            else if (DoubleClickCountup >= DoubleClickCountdown)
            {
                FirstTimeClicked = false;
                SecondTimeClicked = false;
                DoubleClickCountup = 0;
            }
        }
        
    }

    public void OnLauncherClick()
    {
        // Only records state, while Update drives the timer. Clicks after the second are ignored
        // until the reset.
        if(FirstTimeClicked == false)
        {
            FirstTimeClicked = true;
        } else if (SecondTimeClicked == false)
        {
            SecondTimeClicked = true;
        }
    }

    void LaunchApp()
    {
        // Screen pixels, with z 5 as the distance from the camera for ScreenToWorldPoint. Example
        // on 1920x1080: (960, 540 + 108 = 648, 5), where each division is an integer division.
        Vector3 spawnPos = new Vector3(Screen.width / 2, ((Screen.height / 2) + (Screen.height / 10)), 5.0f);
        // Picks the window to offset from: this launcher's own parent window first, then
        // MenuManager's current window, then the last object FindGameObjectsWithTag returns for
        // Window. If none of these is found, the field keeps its earlier value.
        if (transform.parent.tag == "Window") 
        {
            PreviousWindowObj = transform.parent.gameObject;
        }
        else if (SMBObj.gameObject.GetComponent<MenuManager>().CurrentWindow != null)
        {
            PreviousWindowObj = SMBObj.gameObject.GetComponent<MenuManager>().CurrentWindow;
        }
        else if (SMBObj.gameObject.GetComponent<MenuManager>().CurrentWindow == null)
        {
            if (GameObject.FindGameObjectWithTag("Window") != null)
            {
                PreviousWindowObj = GameObject.FindGameObjectsWithTag("Window")[GameObject.FindGameObjectsWithTag("Window").Length - 1];
            }
        }
        else
        {
            PreviousWindowObj = null;
        }
        // From here spawnPos x and y are overwritten with the previous window's world coordinates,
        // shifted by 0.3 to stay inside bands. Example: a previous window at (0.5, 2.2) gives
        // (0.2, 2.5), and one at (4, 3) gives (3.7, 2.7). A y of exactly 2 or an x of exactly 1.5
        // matches no branch and keeps its screen value. A previous window tagged Neko counts as
        // none.
        if (PreviousWindowObj != null && PreviousWindowObj.tag != "Neko")
        {
            Vector3 WindowPos = PreviousWindowObj.GetComponent<RectTransform>().position;
            float WindoeOffset = 0.3f;
            if (WindowPos.y > 2)
            {
                if (WindowPos.y < 2.5)
                {
                    spawnPos.y = WindowPos.y + WindoeOffset;
                }
                else
                {
                    spawnPos.y = WindowPos.y - WindoeOffset;
                }
            }
            else if (WindowPos.y < 2)
            {
                if (WindowPos.y > 1)
                {
                    spawnPos.y = WindowPos.y - WindoeOffset;
                }
                else
                {
                    spawnPos.y = WindowPos.y + WindoeOffset;
                }
            }

            if (WindowPos.x < 1.5)
            {
                if (WindowPos.x > -1.3)
                {
                    spawnPos.x = WindowPos.x - WindoeOffset;
                }
                else
                {
                    spawnPos.x = WindowPos.x + WindoeOffset;
                }
            }
            else if (WindowPos.x > 1.5)
            {
                if (WindowPos.x < 3.5)
                {
                    spawnPos.x = WindowPos.x + WindoeOffset;
                }
                else
                {
                    spawnPos.x = WindowPos.x - WindoeOffset;
                }
            }
        } else 
        {
            //Add a 150 px offset to stagger windows
            spawnPos.y += 150;
        }
        

        // Decided by the prefab's WindowMovement_Helper.MenuType, so every prefab launched here
        // needs that component.
        if (WindowToLaunch.GetComponent<WindowMovement_Helper>().MenuType != WindowTypes.Chat)
        {
            // With a previous window, spawnPos already holds world values, so the next step sets
            // the position directly and replaces the one passed to Instantiate.
            CreatedWindow = Instantiate(WindowToLaunch, Camera.main.ScreenToWorldPoint(spawnPos), Quaternion.identity);
            if (PreviousWindowObj != null && CreatedWindow.tag != "Neko")
            {
                CreatedWindow.transform.position = spawnPos;
            }
            else if (CreatedWindow.tag == "Neko")
            {
                // The cat ignores spawnPos and lands at a random point, x between -3 and 3 and y
                // between -2 and 4.
                CreatedWindow.GetComponent<Transform>().position = new Vector3(Random.Range(-3f, 3f), Random.Range(-2f, 4f), 0);
            }
            
            if (CreatedWindow.tag != "Neko")
            {
                // DefaultPos is taken while the new window is still at the scene root, before the
                // title step reparents it.
                CreatedWindow.GetComponent<WindowMovement>().DefaultPos = CreatedWindow.transform.localPosition;

                CreatedWindow.GetComponent<WindowMovement>().isInFocus = true;
                CreatedWindow.GetComponent<WindowMovement>().WindowFocusIn();
            }
            
        } else if (WindowToLaunch.GetComponent<WindowMovement_Helper>().MenuType == WindowTypes.Chat)
        {
            spawnPos.y += 0.5f;
            // Three cases may open a chat. On any day but 9, one opens when
            // ReminderHolder.ChatOpen is false and no John_Icon object exists. On day 9, the
            // Chat_Window_Day4Gray prefab opens if this launcher has not opened a chat yet, and
            // the Chat_Window_Day4Laguna prefab opens once, guarded by Day4Gray2ndChatOpen.
            // Anything else is refused.
            if (ReminderHolder.DayNumber != 9 && ReminderHolder.ChatOpen == false && GameObject.Find("John_Icon") == null)
            {
                Debug.Log("Not Day4Gray and John Chat not open!");
                CreatedWindow = Instantiate(WindowToLaunch, Camera.main.ScreenToWorldPoint(spawnPos), Quaternion.identity);
                // DefaultPos is recorded before the move to (0, 3.8, 0) below, so it holds the
                // instantiated position.
                CreatedWindow.GetComponent<WindowMovement>().DefaultPos = CreatedWindow.transform.localPosition;

                CreatedWindow.GetComponent<WindowMovement>().isInFocus = true;
                CreatedWindow.GetComponent<WindowMovement>().WindowFocusIn();

                ChatAlreadyOpen = true;
                ReminderHolder.ChatOpen = true;
                if (ChatJustOpenedEvent != null)
                {
                    ChatJustOpenedEvent();
                }
                CreatedWindow.transform.localPosition = new Vector3(0, 3.8f, 0);
            }
            else if (ReminderHolder.DayNumber == 9 && ChatAlreadyOpen == false && WindowToLaunch.name == "Chat_Window_Day4Gray")
            {
                Debug.Log("Day4Gray and John Chat not open!");
                ReminderHolder.ChatOpen = true;
                
                CreatedWindow = Instantiate(WindowToLaunch, Camera.main.ScreenToWorldPoint(spawnPos), Quaternion.identity);
                CreatedWindow.GetComponent<WindowMovement>().DefaultPos = CreatedWindow.transform.localPosition;

                CreatedWindow.GetComponent<WindowMovement>().isInFocus = true;
                CreatedWindow.GetComponent<WindowMovement>().WindowFocusIn();

                ChatAlreadyOpen = true;
                ReminderHolder.ChatOpen = true;
                if (ChatJustOpenedEvent != null)
                {
                    ChatJustOpenedEvent();
                }
                CreatedWindow.transform.localPosition = new Vector3(0, 3.8f, 0);
            }
            else if (ReminderHolder.DayNumber == 9 && ReminderHolder.Day4Gray2ndChatOpen == false && WindowToLaunch.name == "Chat_Window_Day4Laguna")
            {
                Debug.Log("Day4Gray and Alex Chat not open!");
                ReminderHolder.Day4Gray2ndChatOpen = true;
                // Stored on the launcher itself, so the title step below applies it, and it stays
                // set for later launches from this launcher.
                WindowTitle = "Millenium Net Chat [ERROR!]";
                CreatedWindow = Instantiate(WindowToLaunch, Camera.main.ScreenToWorldPoint(spawnPos), Quaternion.identity);
                CreatedWindow.GetComponent<WindowMovement>().DefaultPos = CreatedWindow.transform.localPosition;

                CreatedWindow.GetComponent<WindowMovement>().isInFocus = true;
                CreatedWindow.GetComponent<WindowMovement>().WindowFocusIn();

                ChatAlreadyOpen = true;
                ReminderHolder.ChatOpen = true;
                if (ChatJustOpenedEvent != null)
                {
                    ChatJustOpenedEvent();
                }
                CreatedWindow.transform.localPosition = new Vector3(0, 3.8f, 0);
            }
            else
            {
                Debug.Log("Chat is already open");
                if (ChatToggleVisibleEvent != null)
                {
                    ChatToggleVisibleEvent();
                }
                // When a chat is refused, the visibility toggle is raised and the window this
                // launcher created before is re-docked; nothing is made or titled.
                if (CreatedWindow != null)
                {
                    CreatedWindow.transform.localPosition = new Vector3(0, 3.8f, 0);
                }
                return;
            }
        }

        // Parenting, scaling, fade-in and content happen only when WindowTitle is set; otherwise
        // the window stays at the scene root as instantiated. Neko prefabs skip this step.
        if (WindowTitle != null && WindowToLaunch.tag != "Neko")
        {
            // A refused chat has returned above, so a window is made here only if none was.
            if(CreatedWindow == null)
            {
                CreatedWindow = Instantiate(WindowToLaunch, Camera.main.ScreenToWorldPoint(spawnPos), Quaternion.identity);
                CreatedWindow.transform.localPosition = new Vector3(0, 3.8f, 0);
            }
            
            CreatedWindow.transform.Find("WindowTitle").GetComponent<Text>().text = WindowTitle;
            // The window is parented first to the canvas, so the (3, 4, 0) scale is in canvas
            // space, then moved under the focus container keeping its world position, rotation and
            // scale.
            CreatedWindow.transform.transform.SetParent(CanvasTransform, true);
            CreatedWindow.transform.localScale = new Vector3(3, 4, 0);
            CreatedWindow.transform.transform.SetParent(CanvasWIFTransform, true);
            CreatedWindow.GetComponent<FadeIn>().Opener();
            // The text file takes precedence; the string is used only when no file is set.
            if (TextFileToLaunch != null)
            {
                CreatedWindow.GetComponent<WindowMovement>().TextSwapper(TextFileToLaunch);
            }
            else if (TextStringToLaunch != null)
            {
                CreatedWindow.GetComponent<WindowMovement>().StringSwapper(TextStringToLaunch);
            }
            if (ImageFileToLaunch != null)
            {
                CreatedWindow.GetComponent<WindowMovement>().ImageSwapper(ImageFileToLaunch);
            }

            // Email windows take sender and recipient text from an AlternateLinkHolder on this
            // launcher, and the created window then needs an Email_Helper.
            if (gameObject.GetComponent<AlternateLinkHolder>() != null)
            {
                CreatedWindow.GetComponent<Email_Helper>().SenderSlot.text = gameObject.GetComponent<AlternateLinkHolder>().SenderString;
                CreatedWindow.GetComponent<Email_Helper>().RecipientSlot.text = gameObject.GetComponent<AlternateLinkHolder>().RecipientString;
            }

        }
        // Only launchers whose parent is tagged Clock store the new window on ReminderHolder; a
        // refused chat has already returned before this point.
        if (transform.parent.tag == "Clock")
        {
            ReminderHolder.AppWindowObj = CreatedWindow;
        }
    }

    void LaunchPanel()
    {
        // Does nothing until a Window ancestor has been found. Days 2 to 4 pick WindowsForDays[day
        // - 2] if that slot exists and is set, while day 1, all other days and missing slots fall
        // back to WindowToLaunch. Example: day 3 with a one-element array loads WindowToLaunch.
        if(BrowserBarObj != null)
        {
            Debug.Log("DayNumber: " + ReminderHolder.DayNumber);
            Debug.Log("WFD Length: " + WindowsForDays.Length);
            if (ReminderHolder.DayNumber == 1)
            {
                BrowserBarObj.GetComponent<Panel_Logic>().LoadNewPage(WindowToLaunch);
            }
            else if (ReminderHolder.DayNumber == 2 && WindowsForDays.Length > 0 && WindowsForDays[0] != null)
            {
                BrowserBarObj.GetComponent<Panel_Logic>().LoadNewPage(WindowsForDays[0]);
            }
            else if (ReminderHolder.DayNumber == 3 && WindowsForDays.Length > 1 && WindowsForDays[1] != null)
            {
                BrowserBarObj.GetComponent<Panel_Logic>().LoadNewPage(WindowsForDays[1]);
            }
            else if (ReminderHolder.DayNumber == 4 && WindowsForDays.Length > 2 && WindowsForDays[2] != null)
            {
                BrowserBarObj.GetComponent<Panel_Logic>().LoadNewPage(WindowsForDays[2]);
            }
            else
            {
                BrowserBarObj.GetComponent<Panel_Logic>().LoadNewPage(WindowToLaunch);
            }
        }
    }

    public void WindowDuplicator()
    {
        //Checks to see if thing is open
        if (SMBObj.GetComponent<MenuManager>().CurrentWindow != null)
        {
            DuplicateWindow = SMBObj.GetComponent<MenuManager>().CurrentWindow;
            WindowTitle = DuplicateWindow.transform.Find("WindowTitle").GetComponent<Text>().text;

        }
        else
        {
            DuplicateWindow = DefaultWindow;
        }


        Vector3 spawnPos = new Vector3(Screen.width / 2, Screen.height / 2, 5.0f);

        //Creates offset based on where the duplicate is called from
        if (transform.parent != null)
        {
            if (transform.parent.position.y > Screen.height / 2)
            {
                spawnPos.x = spawnPos.x - 5;
                spawnPos.y = spawnPos.y - 5;
            }
            else if (transform.parent.position.y < Screen.height / 2)
            {
                spawnPos.x = spawnPos.x - 5;
                spawnPos.y = spawnPos.y + 5;
            }
        }
        CreatedWindow = Instantiate(DuplicateWindow, Camera.main.ScreenToWorldPoint(spawnPos), Quaternion.identity);

        // Same parenting and scaling as LaunchApp, without fade-in, string text or email fields.
        if (WindowTitle != null)
        {
            CreatedWindow.transform.Find("WindowTitle").GetComponent<Text>().text = WindowTitle;
            CreatedWindow.transform.transform.SetParent(CanvasTransform, true);
            CreatedWindow.transform.localScale = new Vector3(3, 4, 0);
            CreatedWindow.transform.transform.SetParent(CanvasWIFTransform, true);

            if (TextFileToLaunch != null)
            {
                CreatedWindow.GetComponent<WindowMovement>().TextSwapper(TextFileToLaunch);
            }
            if (ImageFileToLaunch != null)
            {
                CreatedWindow.GetComponent<WindowMovement>().ImageSwapper(ImageFileToLaunch);
            }
        }
    }

    public void WindowCloser()
    {
        // Starts the current window's fade-out; with no current window it plays sound 2 from the
        // list.
        if (SMBObj.GetComponent<MenuManager>().CurrentWindow != null)
        {
            SMBObj.GetComponent<MenuManager>().CurrentWindow.GetComponent<FadeIn>().FadeOutStart();
        }
        else
        {
            SFXObj.PlayGivenSound(2);
        }
    }

    public void WindowMinMaximizer()
    {
        // The guard counts children of the focus container, while the call goes to MenuManager's
        // current window.
        if (CanvasWIFTransform.transform.childCount > 0)
        {
            SMBObj.GetComponent<MenuManager>().CurrentWindow.GetComponent<WindowMovement>().MinMaximize();
        }
        else
        {
            SFXObj.PlayGivenSound(0);
        }
    }

    public void ResetWindowPosition()
    {
        if (SMBObj.GetComponent<MenuManager>().CurrentWindow != null)
        {
            var TargetWindow = SMBObj.GetComponent<MenuManager>().CurrentWindow;
            TargetWindow.GetComponent<WindowMovement_Helper>().ResetPosition();
        }
        else
        {
            SFXObj.PlayGivenSound(0);
        }
    }

    public void NewReminder()
    {
        Debug.Log(SMBObj.GetComponent<MenuManager>().CurrentWindow);
        // Requires a current window whose ChildReference carries Calendar_Logic.
        SMBObj.GetComponent<MenuManager>().CurrentWindow.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<Calendar_Logic>().AddNewReminder();

    }

    public void BackPage()
    {
        // Start looks up the browser bar only for Link buttons, so other buttons find it on first
        // use here.
        if(BrowserBarObj == null)
        {
            SetBBO();
        }
        BrowserBarObj.GetComponent<Panel_Logic>().BackPage();
    }

    public void ForwardPage()
    {
        if (BrowserBarObj == null)
        {
            SetBBO();
        }
        BrowserBarObj.GetComponent<Panel_Logic>().ForwardPage();
    }

    public void PlayErrorSound()
    {
        SFXObj.PlayGivenSound(0);
    }

    public void SaveFile()
    {
        // The great-grandparent's tag selects the target: SMB_Gem saves through Gem_Writer_Logic,
        // SMB_Doll starts a screenshot through Doll_Logic, and any other tag does nothing.
        if (transform.parent.transform.parent.transform.parent.tag == "SMB_Gem")
        {
            SMBObj.GetComponent<MenuManager>().CurrentWindow.GetComponent<Gem_Writer_Logic>().SaveFile();
        }
        else if (transform.parent.transform.parent.transform.parent.tag == "SMB_Doll")
        {
            Debug.Log("Saving image");
            SMBObj.GetComponent<MenuManager>().CurrentWindow.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<Doll_Logic>().NeoScreenshotStart();
        }
    }

    public void ShareFile()
    {
        if (SMBObj.GetComponent<MenuManager>().CurrentWindow != null)
        {
            Debug.Log(SMBObj.GetComponent<MenuManager>().CurrentWindow);
            var CurrentWindow = SMBObj.GetComponent<MenuManager>().CurrentWindow;

            if (transform.parent.transform.parent.transform.parent.tag == "SMB_Doll")
            {
                // The coroutine runs on this launcher, so it stops if this object is disabled or
                // destroyed.
                StartCoroutine(CurrentWindow.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<Doll_Logic>().ShareDoll());
            }
            else if (transform.parent.transform.parent.transform.parent.tag == "SMB_Gem")
            {
                CurrentWindow.GetComponent<Gem_Writer_Logic>().ShareFile();
            }
        }
    }

    public void CatCloser()
    {
        // Each cat method acts on the first Neko-tagged object found.
        GameObject.FindGameObjectWithTag("Neko").GetComponent<FadeIn>().FadeOutStart();
    }

    public void CatToggle()
    {
        GameObject.FindGameObjectWithTag("Neko").GetComponent<Cat_Logic>().ToggleChaseState();
    }

    public void CatPet()
    {
        GameObject.FindGameObjectWithTag("Neko").GetComponent<Cat_Logic>().Pet();
    }

    public void BrowserEventSend()
    {
        if(BrowserBarObj != null)
        {
            BrowserBarObj.GetComponent<Panel_Logic>().BrowserFlagSender();
        }        
    }

    public void ChatToggleVisible()
    {
        if(ChatToggleVisibleEvent != null)
        {
            ChatToggleVisibleEvent();
        }
    }

    public void TurnOff()
    {
        // The save-and-quit coroutine runs on this launcher rather than on the ReminderHolder.
        StartCoroutine(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>().MakeFileThenQuit());
    }

    public void EraseAllData()
    {
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>().DeleteSave();
    }
}
