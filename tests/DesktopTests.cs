/*
 * Checks desktop window handling in a fake scene that Host advances by frames or simulated
 * seconds. Icons launch windows by double click, and windows move between WindowHolder and
 * WindowInFocus when clicked. The MenuManager on the system bar follows the focused window. The
 * tests also cover clamping, notification bubbles, menus, the cursor, wallpaper fades, sound
 * source allocation, icon deletion and flashers. The helpers build icons and menu buttons and read
 * window titles; most checks follow the parent of a window, the active state of its Window_Main,
 * or its CanvasGroup alpha.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DesktopTests : SceneTest
{
    /// <summary>
    /// The icon is created under Icons and named after the title. It launches the given window and
    /// gives it that title.
    /// </summary>
    static IconLauncher Icon(GameObject window, string title)
    {
        IconLauncher icon = DesktopScene.Child(DesktopScene.Icons, title + "_Icon").AddComponent<IconLauncher>();
        icon.WindowToLaunch = window;
        icon.WindowTitle = title;
        return icon;
    }

    /// <summary>
    /// Two OnLauncherClick calls in the same frame count as a double click; one frame then lets the
    /// launch happen.
    /// </summary>
    static void DoubleClick(IconLauncher icon)
    {
        icon.OnLauncherClick();
        icon.OnLauncherClick();
        Host.Step();
    }

    /// <summary>
    /// Lists the windows that are currently focused, which are the children of WindowInFocus.
    /// </summary>
    static Transform[] Focused() { return DesktopScene.WindowInFocus.transform.Cast<Transform>().ToArray(); }

    static string Title(Transform window) { return window.Find("WindowTitle").GetComponent<Text>().text; }

    /// <summary>
    /// The Notes launch copies the TextAsset into Window_Main and is fully opaque by 0.6 s. It
    /// becomes MenuManager's CurrentWindow, with menu SMB_0.
    /// </summary>
    [Fact]
    public void DoubleClickedIconsLaunchTheirWindowsOnceACooldown()
    {
        IconLauncher notes = Icon(DesktopScene.Window(null, "Notes", WindowTypes.Splendid_View), "Notes");
        notes.TextFileToLaunch = new TextAsset("Dear diary");
        GameObject mail = DesktopScene.Window(null, "Mail", WindowTypes.Love_Letter);
        Email_Helper email = mail.AddComponent<Email_Helper>();
        email.SenderSlot = DesktopScene.Child(mail, "Sender", typeof(Text)).GetComponent<Text>();
        email.RecipientSlot = DesktopScene.Child(mail, "Recipient", typeof(Text)).GetComponent<Text>();
        IconLauncher letter = Icon(mail, "Letter");
        AlternateLinkHolder link = letter.gameObject.AddComponent<AlternateLinkHolder>();
        link.SenderString = "Andy";
        link.RecipientString = "Alex";
        DoubleClick(notes);
        Host.Run(0.6f);
        Transform window = Focused().Single();
        Assert.Equal("Notes", Title(window));
        Assert.Equal("Dear diary", window.Find("Window_Main").GetComponent<Text>().text);
        Assert.Equal(1, window.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(window.gameObject, DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentWindow);
        Assert.Equal("SMB_0(Clone)", DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentMenu.name);
        // A second launch of the same icon leaves just one object tagged Window.
        DoubleClick(notes);
        Host.Run(0.6f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Window"));
        DoubleClick(letter);
        // The letter window takes its sender and recipient texts from the icon's
        // AlternateLinkHolder.
        Transform sent = Focused().Single(w => Title(w) == "Letter");
        Assert.Equal("Andy", sent.Find("Sender").GetComponent<Text>().text);
        Assert.Equal("Alex", sent.Find("Recipient").GetComponent<Text>().text);
        letter.WindowCloser();
        Host.Run(0.6f);
        // Destroyed Unity objects compare equal to null, so this shows WindowCloser destroyed the
        // letter within 0.6 s.
        Assert.True(sent == null);
    }

    /// <summary>
    /// After its launch the chat sets ChatOpen and sits at (0, 3.8, 0). Once ChatHider hides it, a
    /// second launch makes no new window and shows the hidden one again, clickable and opaque.
    /// </summary>
    [Fact]
    public void OnlyOneChatOpensAndARefusedLaunchShowsTheHiddenChat()
    {
        IconLauncher chat = Icon(DesktopScene.Window(null, "Chat_Window", WindowTypes.Chat), "Chat");
        DoubleClick(chat);
        Host.Run(2);
        GameObject window = GameObject.FindGameObjectsWithTag("Window").Single();
        Assert.True(ReminderHolder.ChatOpen);
        Assert.Equal(new Vector3(0, 3.8f, 0), window.transform.localPosition);
        window.GetComponent<FadeIn>().ChatHider();
        DoubleClick(chat);
        Host.Run(1);
        Assert.Single(GameObject.FindGameObjectsWithTag("Window"));
        Assert.True(window.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal(1, window.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void DayNineOpensTheTwoNamedChats()
    {
        // On day 9 three chat icons are launched, but only the first and the Laguna chat open, the
        // latter titled "Millenium Net Chat [ERROR!]". Relaunching the first icon adds nothing,
        // and Day4Gray2ndChatOpen is set.
        ReminderHolder.DayNumber = 9;
        IconLauncher john = Icon(DesktopScene.Window(null, "Chat_Window_Day4Gray", WindowTypes.Chat), "John");
        DoubleClick(john);
        DoubleClick(Icon(DesktopScene.Window(null, "Chat_Window_Day4Laguna", WindowTypes.Chat), "Alex"));
        DoubleClick(Icon(DesktopScene.Window(null, "Chat_Window", WindowTypes.Chat), "Other"));
        Host.Run(2.1f);
        DoubleClick(john);
        Host.Step();
        Assert.Equal(new[] { "John", "Millenium Net Chat [ERROR!]" }, GameObject.FindGameObjectsWithTag("Window").Select(w => Title(w.transform)));
        Assert.True(ReminderHolder.Day4Gray2ndChatOpen);
    }

    [Fact]
    public void MenuBarCommandsActOnTheFocusedWindow()
    {
        IconLauncher commands = DesktopScene.Child(DesktopScene.Canvas, "Commands").AddComponent<IconLauncher>();
        Host.Step();
        // WindowCloser with no focused window still plays sound 2.
        commands.WindowCloser();
        Host.Step();
        Assert.True(Played(2));
        GameObject window = DesktopScene.Window(DesktopScene.WindowInFocus, "Browser", WindowTypes.Web_Browser);
        window.transform.Find("WindowTitle").GetComponent<Text>().text = "Browser";
        Host.Step();
        // A focused Web_Browser window switches the system bar to menu SMB_2.
        Assert.Equal("SMB_2(Clone)", DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentMenu.name);
        // WindowMinMaximizer hides Window_Main, and ResetWindowPosition moves the window from (40,
        // 40) to (0, 150, 0).
        commands.WindowMinMaximizer();
        Assert.False(window.transform.Find("Window_Main").gameObject.activeSelf);
        window.transform.localPosition = new Vector3(40, 40, 0);
        commands.ResetWindowPosition();
        Assert.Equal(new Vector3(0, 150, 0), window.transform.localPosition);
        // The duplicate becomes the only focused window and keeps the title; the original loses
        // focus. Closing the duplicate brings back menu SMB_0.
        commands.WindowDuplicator();
        Host.Step();
        GameObject duplicate = DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentWindow;
        Assert.Equal(new[] { duplicate.transform }, Focused());
        Assert.False(window.GetComponent<WindowMovement>().isInFocus);
        Assert.Equal("Browser", Title(duplicate.transform));
        commands.WindowCloser();
        Host.Run(0.6f);
        Assert.True(duplicate == null);
        Assert.Equal("SMB_0(Clone)", DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentMenu.name);
    }

    [Fact]
    public void AClickFocusesADragMovesAndASecondClickMinimises()
    {
        GameObject first = DesktopScene.Window(DesktopScene.WindowHolder, "First", WindowTypes.Dialog);
        GameObject second = DesktopScene.Window(DesktopScene.WindowHolder, "Second", WindowTypes.Chat);
        Host.Step();
        // The raycast hit names the window itself, so the click counts as a click on its frame.
        PointerEventData onFrame = new PointerEventData { pointerPressRaycast = new RaycastResult { gameObject = first } };
        first.GetComponent<WindowMovement>().OnPointerClick(onFrame);
        Assert.Equal(DesktopScene.WindowInFocus.transform, first.transform.parent);
        Assert.Equal(DesktopScene.WindowHolder.transform, second.transform.parent);
        Assert.False(second.GetComponent<WindowMovement>().isInFocus);
        // Clicking an already focused window again minimises it by deactivating Window_Main.
        first.GetComponent<WindowMovement>().OnPointerClick(onFrame);
        Assert.False(first.transform.Find("Window_Main").gameObject.activeSelf);
        Host.Run(0.6f);
        Vector3 start = first.transform.position;
        // The mouse moves from (10, 10) to (60, 30), so the window moves by (50, 20) in one frame.
        Input.mousePosition = new Vector3(10, 10, 0);
        first.GetComponent<WindowMovement>().OnPointerDown(onFrame);
        first.GetComponent<WindowMovement>().OnBeginDrag(onFrame);
        Input.mousePosition = new Vector3(60, 30, 0);
        Host.Step();
        Assert.Equal(start + new Vector3(50, 20, 0), first.transform.position);
        PointerEventData onChat = new PointerEventData { pointerPressRaycast = new RaycastResult { gameObject = second } };
        // A chat window minimised the same way keeps Window_Main active and fades its alpha to 0
        // instead.
        second.GetComponent<WindowMovement>().OnPointerClick(onChat);
        second.GetComponent<WindowMovement>().OnPointerClick(onChat);
        Assert.True(second.transform.Find("Window_Main").gameObject.activeSelf);
        Assert.Equal(0, second.transform.Find("Window_Main").GetComponent<CanvasGroup>().alpha);
        // A newly launched window takes focus alone; the chat stays under WindowHolder and
        // unfocused.
        DoubleClick(Icon(DesktopScene.Window(null, "Picture", WindowTypes.Splendid_View), "Picture"));
        Host.Step();
        Assert.Equal("Picture", Title(Focused().Single()));
        Assert.Equal(DesktopScene.WindowHolder.transform, second.transform.parent);
        Assert.False(second.GetComponent<WindowMovement>().isInFocus);
    }

    /// <summary>
    /// Out-of-range windows are pulled back within one frame and get z = 5: (900, -500) becomes
    /// (600, -300) and (-700, 400) becomes (-600, 240).
    /// </summary>
    [Fact]
    public void WindowsStayWithinTheDesktop()
    {
        GameObject window = DesktopScene.Window(DesktopScene.WindowHolder, "Far", WindowTypes.Dialog);
        window.transform.localPosition = new Vector3(900, -500, 0);
        Host.Step();
        Assert.Equal(new Vector3(600, -300, 5), window.transform.localPosition);
        window.transform.localPosition = new Vector3(-700, 400, 0);
        Host.Step();
        Assert.Equal(new Vector3(-600, 240, 5), window.transform.localPosition);
    }

    /// <summary>
    /// The bubble starts inactive and is shown by the first increment; the second increment makes
    /// its count read "2".
    /// </summary>
    [Fact]
    public void AWindowCountsItsNotificationsOnItsBubble()
    {
        GameObject window = DesktopScene.Window(DesktopScene.WindowHolder, "Mail", WindowTypes.Dialog);
        GameObject bubble = DesktopScene.Child(window, "Bubble", typeof(Image), typeof(NotificationFlasher));
        DesktopScene.Child(bubble, "Count", typeof(Text));
        bubble.SetActive(false);
        window.GetComponent<WindowMovement_Helper>().NotificationBubbleObj = bubble;
        DesktopScene.Window(DesktopScene.WindowHolder, "Other", WindowTypes.Dialog);
        Host.Step();
        window.GetComponent<WindowMovement>().IncrementNotificationCounter();
        Assert.True(bubble.activeSelf);
        window.GetComponent<WindowMovement>().IncrementNotificationCounter();
        Assert.Equal("2", bubble.transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void MenusOpenOneAtATimeAndCloseOnAClickOrAReset()
    {
        MenuLauncher[] menus = { Menu("File"), Menu("Edit") };
        MouseClickNoise mouse = DesktopScene.Child(DesktopScene.Canvas, "Mouse").AddComponent<MouseClickNoise>();
        mouse.Mouse_Normal = new Texture2D(8, 8);
        mouse.Mouse_Click = new Texture2D(8, 8);
        Host.Step();
        // Opening Edit 1 s after File closes File's menu within 0.4 s.
        menus[0].LaunchMenu();
        Host.Run(1);
        menus[1].LaunchMenu();
        Host.Run(0.4f);
        Assert.False(menus[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.True(menus[1].transform.GetChild(0).gameObject.activeSelf);
        Host.Run(0.4f);
        // A mouse press shows the click cursor and plays sound 3 for one frame, then restores the
        // normal cursor. The press also closes the open Edit menu.
        Input.PressMouseButton(0);
        Host.Step();
        Assert.Equal(mouse.Mouse_Click, Cursor.Current);
        Assert.True(Played(3));
        Host.Step();
        Assert.Equal(mouse.Mouse_Normal, Cursor.Current);
        Host.Run(0.4f);
        Assert.False(menus[1].transform.GetChild(0).gameObject.activeSelf);
        menus[0].LaunchMenu();
        Host.Run(1);
        // SMBReset on the wallpaper closes the open menu and restores SMB_0.
        DesktopScene.Wallpaper.GetComponent<Background_Reset>().SMBReset();
        Host.Run(0.4f);
        Assert.False(menus[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("SMB_0(Clone)", DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentMenu.name);
        DesktopScene.Window(DesktopScene.WindowInFocus, "Chat", WindowTypes.Chat);
        Host.Step();
        GameObject player = DesktopScene.Window(DesktopScene.WindowInFocus, "Player", WindowTypes.Sound);
        Host.Step();
        GameObject bar = DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentMenu;
        // With a Chat and then a Sound window focused, the bar still shows SMB_0. A Close item
        // under its File entry closes the Player window.
        Assert.Equal("SMB_0(Clone)", bar.name);
        IconLauncher close = DesktopScene.Child(bar.transform.Find("File").gameObject, "Close").AddComponent<IconLauncher>();
        Host.Step();
        close.WindowCloser();
        Host.Run(0.6f);
        Assert.True(player == null);
    }

    /// <summary>
    /// Builds a button under the system bar with an inactive child tagged "Menu". That child is
    /// index 0, the one the tests check.
    /// </summary>
    static MenuLauncher Menu(string name)
    {
        GameObject button = DesktopScene.Child(DesktopScene.SystemBar, name);
        DesktopScene.Tagged(DesktopScene.Child(button, "Menu"), "Menu").SetActive(false);
        return button.AddComponent<MenuLauncher>();
    }

    [Fact]
    public void ACutsceneHidesTheCursor()
    {
        // With IsCutscene set, one frame is enough to hide the cursor.
        DesktopScene.Child(null, "Mouse").AddComponent<MouseClickNoise>().IsCutscene = true;
        Host.Step();
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void TheWallpaperFadesOutChangesAndFadesIn()
    {
        Sprite beach = new Sprite { name = "Beach" };
        Sprite city = new Sprite { name = "City" };
        DesktopScene.Child(DesktopScene.Canvas, "Beach_Thumb", typeof(Image)).GetComponent<Image>().sprite = beach;
        ImageSender thumb = GameObject.Find("Beach_Thumb").AddComponent<ImageSender>();
        Wallpaper_Sender sender = DesktopScene.Child(DesktopScene.Canvas, "Sender").AddComponent<Wallpaper_Sender>();
        CanvasGroup wallpaper = DesktopScene.Wallpaper.GetComponent<CanvasGroup>();
        Host.Step();
        // The wallpaper is half faded at 0.5 s and shows the clicked thumbnail's sprite by 1.1 s.
        // It is opaque again by 2.2 s, and ChangeWallpaperRequest completes the same cycle within
        // 2.2 s.
        thumb.StartWallpaperSwitch();
        Host.Run(0.5f);
        Assert.InRange(wallpaper.alpha, 0.45f, 0.55f);
        Host.Run(0.6f);
        Assert.Equal(beach, DesktopScene.Wallpaper.GetComponent<Image>().sprite);
        Host.Run(1.1f);
        Assert.Equal(1, wallpaper.alpha);
        sender.ChangeWallpaperRequest(city);
        Host.Run(2.2f);
        Assert.Equal(city, DesktopScene.Wallpaper.GetComponent<Image>().sprite);
    }

    [Fact]
    public void SoundsTakeTheFirstIdleSourceAndTheMusicToggles()
    {
        AudioList sounds = DesktopScene.SoundEffects.GetComponent<AudioList>();
        AudioSource[] sources = DesktopScene.SoundEffects.GetComponents<AudioSource>();
        AudioSource music = DesktopScene.Audio.GetComponent<AudioSource>();
        sounds.BGM = music;
        sounds.AlternateMusic = new AudioClip { name = "Alt" };
        Host.Step();
        // Sounds 1 to 3 take the three sources in order. Sound 4, with every source busy, replaces
        // the last one. After 0.6 s sound 5 takes source 0, the first idle source.
        sounds.PlayGivenSound(1);
        sounds.PlayGivenSound(2);
        sounds.PlayGivenSound(3);
        Assert.Equal(new[] { "Sound1", "Sound2", "Sound3" }, sources.Select(s => s.clip.name));
        sounds.PlayGivenSound(4);
        Assert.Equal("Sound4", sources[2].clip.name);
        Host.Run(0.6f);
        sounds.PlayGivenSound(5);
        Assert.Equal("Sound5", sources[0].clip.name);
        // ToggleBackgroundMusic starts and stops BGM in turn. PlayAlternate swaps in the alternate
        // clip, and StopBGM stops it.
        sounds.ToggleBackgroundMusic();
        Assert.True(music.isPlaying);
        sounds.ToggleBackgroundMusic();
        Assert.False(music.isPlaying);
        sounds.PlayAlternate();
        Assert.Equal("Alt", music.clip.name);
        sounds.StopBGM();
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void TheIconDeleterFadesTheIconsThenClosesItsWindow()
    {
        GameObject window = DesktopScene.Window(DesktopScene.WindowInFocus, "Deleter", WindowTypes.Dialog);
        // The icon panel is nested under Window_Main/A/B; its nine children are the icons that get
        // faded.
        GameObject panel = DesktopScene.Child(DesktopScene.Child(DesktopScene.Child(window.transform.Find("Window_Main").gameObject, "A"), "B"), "Icons");
        for (int x = 0; x < 9; x++)
        {
            DesktopScene.Child(panel, "Icon" + x, typeof(CanvasGroup));
        }
        IconDeleter deleter = panel.AddComponent<IconDeleter>();
        deleter.IconCurve = AnimationCurve.Linear(0, 0, 1, 1);
        Host.Step();
        // Icons are removed from the end: the first call plays sound 2 and fades icon 8 to 0 while
        // icon 7 stays opaque.
        deleter.DeleteAnIcon();
        Assert.True(Played(2));
        Host.Run(0.6f);
        Assert.Equal(0, panel.transform.GetChild(8).GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1, panel.transform.GetChild(7).GetComponent<CanvasGroup>().alpha);
        // After nine more calls and 3.6 s, the enclosing window has been destroyed.
        for (int x = 0; x < 9; x++)
        {
            deleter.DeleteAnIcon();
        }
        Host.Run(3.6f);
        Assert.True(window == null);
    }

    [Fact]
    public void FlasherBlinksEverySixtyFramesOnlyWhileFlashing()
    {
        SpriteRenderer sprite = DesktopScene.Child(null, "Flash", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Flasher flasher = sprite.gameObject.AddComponent<Flasher>();
        // Without BeginFlashing, 60 frames leave the sprite disabled.
        for (int x = 0; x < 60; x++)
        {
            Host.Step();
        }
        Assert.False(sprite.enabled);
        // BeginFlashing shows the sprite at once; clearing flashing hides it on the next frame.
        flasher.BeginFlashing();
        Assert.True(sprite.enabled);
        flasher.flashing = false;
        Host.Step();
        Assert.False(sprite.enabled);
    }

    [Fact]
    public void ANotificationBubbleCountsFlashesAndResets()
    {
        GameObject bubble = DesktopScene.Child(DesktopScene.Canvas, "Bubble", typeof(Image));
        DesktopScene.Child(bubble, "Count", typeof(Text));
        NotificationFlasher flasher = bubble.AddComponent<NotificationFlasher>();
        // BubbleReset hides the bubble. Two increases followed by NotificationFlashStart show "2",
        // and after 60 frames the Image is off.
        flasher.BubbleReset();
        Assert.False(bubble.activeSelf);
        flasher.NotificationNumberIncrease();
        flasher.NotificationNumberIncrease();
        flasher.NotificationFlashStart();
        Assert.Equal("2", bubble.transform.GetChild(0).GetComponent<Text>().text);
        for (int x = 0; x < 60; x++)
        {
            Host.Step();
        }
        Assert.False(bubble.GetComponent<Image>().enabled);
        // A second reset hides the bubble again and clears the count text.
        flasher.BubbleReset();
        Assert.False(bubble.activeSelf);
        Assert.Equal("", bubble.transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void AToggleButtonAlternatesGrayAndWhite()
    {
        ToggleButton toggle = DesktopScene.Child(DesktopScene.Canvas, "Toggle", typeof(Image), typeof(Button)).AddComponent<ToggleButton>();
        // Clicks alternate the Image between gray at 160/255 per channel and white.
        toggle.ClickToggle();
        Assert.Equal(new Color(160f / 255f, 160f / 255f, 160f / 255f, 1), toggle.GetComponent<Image>().color);
        toggle.ClickToggle();
        Assert.Equal(Color.white, toggle.GetComponent<Image>().color);
    }
}
