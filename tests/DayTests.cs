/*
 * Runs the day-cycle components inside a small fake desktop built by DesktopScene, with Host
 * advancing it frame by frame (Step) or by simulated seconds (Run). The tests cover the password
 * dialog, download and connection bars, scene-to-scene transitions, the ending, the credits and
 * the save file. Fader, Password and Bar build only the object trees those components read. Each
 * test sets the static ReminderHolder state (FlagDatabase, DayNumber, Graymode) and loads a scene
 * before the call it checks. SavedFlags reads back what was written to disk.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DayTests : SceneTest
{
    /// <summary>The scene's Scene_Transition under the NormalScene root, fading over ten frames.</summary>
    static Transition Fader(int frames = 10)
    {
        GameObject fade = DesktopScene.Child(DesktopScene.Child(null, "NormalScene"), "Scene_Transition", typeof(CanvasGroup), typeof(Image));
        // The overlay starts fully transparent, so any later alpha of 1 shows that a fade ran.
        fade.GetComponent<CanvasGroup>().alpha = 0;
        // Logo must be created before the text so the text is child index 1; the lock-desktop test
        // reaches it through GetChild(1).
        DesktopScene.Child(fade, "Logo");
        DesktopScene.Child(fade, "Scene_Transition_Text", typeof(Text));
        Transition transition = fade.AddComponent<Transition>();
        transition.timer = frames;
        return transition;
    }

    /// <summary>
    /// Reads only the first length-prefixed string in the Flags file, which holds every flag as
    /// name:value joined by commas, for example "Day1End:1,DollSent:89". The using block closes the
    /// file before the next test step writes it again.
    /// </summary>
    static string SavedFlags(string folder)
    {
        using (BinaryReader saved = new BinaryReader(File.OpenRead(folder + "/SaveGame/Flags")))
        {
            return saved.ReadString();
        }
    }

    /// <summary>
    /// The dialog is opened already focused, and its ChildReference is the input field that Enter
    /// writes and Field reads. The "Lock" object lets the pink test check that it is destroyed, and
    /// Fader supplies the overlay the success path fades with. One frame runs before the test types
    /// anything.
    /// </summary>
    PasswordLogic Password(bool pink)
    {
        GameObject window = DesktopScene.Window(DesktopScene.WindowInFocus, "Password", WindowTypes.Dialog);
        window.GetComponent<WindowMovement_Helper>().ChildReference = DesktopScene.Child(window, "Field", typeof(TMP_InputField));
        window.AddComponent<ScreenShake>();
        PasswordLogic password = window.AddComponent<PasswordLogic>();
        password.Password = pink ? "pink" : "gray";
        password.GrayOrPink = pink;
        DesktopScene.Child(null, "Lock");
        Fader();
        Host.Step();
        return password;
    }

    /// <summary>
    /// Sets the field text, then presses Return and runs one frame, so the dialog handles the
    /// submit within that frame.
    /// </summary>
    static void Enter(PasswordLogic password, string text)
    {
        password.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<TMP_InputField>().text = text;
        Input.PressKey(KeyCode.Return);
        Host.Step();
    }

    /// <summary>
    /// After a submit, the same field holds the dialog's status message rather than the typed text.
    /// </summary>
    static string Field(PasswordLogic password) { return password.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<TMP_InputField>().text; }

    [Fact]
    public void TheGrayPasswordLogsOutToANewDay()
    {
        // In Day4Gray on day 9, the correct gray password writes the logout message and saves
        // exactly one flag, Day4GrayEnd with value 1.
        PasswordLogic password = Password(false);
        SceneManager.LoadScene("Day4Gray");
        ReminderHolder.DayNumber = 9;
        Enter(password, "gray");
        Assert.Equal("Correct password. Logging out...", Field(password));
        Assert.Equal("Day4GrayEnd:1", SavedFlags(SaveFolder));
    }

    [Fact]
    public void ThePinkPasswordUnlocksJohn()
    {
        // The pink password destroys "Lock" and adds UnlockJohn. After 0.2 s the transition has
        // reached DadScene and the flag is gone again, so it lasts only until that scene change.
        PasswordLogic password = Password(true);
        SceneManager.LoadScene("LoginScene");
        Enter(password, "pink");
        Assert.Equal("Correct password. Logging in...", Field(password));
        Assert.Null(GameObject.Find("Lock"));
        Assert.True(ReminderHolder.FlagDatabase.ContainsKey("UnlockJohn"));
        Host.Run(0.2f);
        Assert.Equal("DadScene", SceneManager.GetActiveScene().name);
        Assert.False(ReminderHolder.FlagDatabase.ContainsKey("UnlockJohn"));
    }

    [Fact]
    public void AWrongPasswordShakesTheWindowAndClearsTheField()
    {
        // Empty text counts as wrong. The field is cleared, the window is displaced one frame
        // later, it is back at its start within 1.1 s, and no flag is recorded.
        PasswordLogic password = Password(false);
        Vector3 start = password.transform.localPosition;
        Enter(password, "");
        Assert.Equal("", Field(password));
        Host.Step();
        Assert.NotEqual(start, password.transform.localPosition);
        Host.Run(1.1f);
        Assert.Equal(start, password.transform.localPosition);
        Assert.Empty(ReminderHolder.FlagDatabase);
    }

    /// <summary>
    /// Builds a bar that starts with zero fill width. It gets three connection sprites, three Step
    /// image positions and three step bools, and a linear FadeIn. The Download_Animate fields are
    /// set through the callback passed to Added. The parent defaults to the canvas, so a bar can
    /// also sit inside another window.
    /// </summary>
    Download_Animate Bar(int eventType, bool connection, GameObject parent = null)
    {
        GameObject bar = DesktopScene.Child(parent ?? DesktopScene.Canvas, "Bar", typeof(CanvasGroup));
        bar.AddComponent<FadeIn>().FadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        return Added<Download_Animate>(bar, download =>
        {
            download.EventType = eventType;
            download.DownloadOrConnection = connection;
            download.BarRect = DesktopScene.Child(bar, "Fill").GetComponent<RectTransform>();
            download.BarRect.sizeDelta = Vector2.zero;
            download.ConnectionImages = new[] { new Sprite(), new Sprite(), new Sprite() };
            download.ConnectionLocations = Enumerable.Range(0, 3).Select(x => DesktopScene.Child(bar, "Step" + x, typeof(Image)).transform).ToArray();
            download.ConnectionBools = new bool[3];
        });
    }

    /// <summary>
    /// Event types 0, 1 and 2 each add their own download flag as soon as the bar exists. Only type
    /// 2 also writes the Flags file straight away.
    /// </summary>
    [Theory]
    [InlineData(0, "DownloadMinori")]
    [InlineData(1, "DownloadEggFriend")]
    [InlineData(2, "DownloadFurry")]
    public void EachDownloadAddsItsFlagWhenItStarts(int eventType, string flag)
    {
        Bar(eventType, false);
        Assert.Equal(new[] { flag }, ReminderHolder.FlagDatabase.Keys);
        Assert.Equal(eventType == 2, File.Exists(SaveFolder + "/SaveGame/Flags"));
    }

    [Fact]
    public void TheEggFriendDownloadFillsThenPutsItsIconAndFile()
    {
        // DownloadFlag is a static event, and the lambda captures the name it reports; flag stays
        // null until the event fires, and RunUntil is given 40 as its limit.
        string flag = null;
        Download_Animate.DownloadFlag += app => flag = app;
        Download_Animate bar = Bar(1, false);
        bar.IconToReveal = DesktopScene.Prefab("Egg_Icon");
        DesktopScene.Child(bar.IconToReveal, "Label", typeof(Text));
        RunUntil(() => flag != null, 40);
        // The fill width ends between 100 and 100.2.
        Assert.InRange(bar.BarRect.sizeDelta.x, 100, 100.2f);
        Assert.Equal("Download", flag);
        Host.Step();
        // One frame after the event, the revealed icon's first child reads "Egg Friend", an
        // EggFriend save file exists and sound 6 has played. The bar has then faded almost to 0
        // within a further 0.6 s.
        Assert.Equal("Egg Friend", DesktopScene.Icons.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.True(File.Exists(SaveFolder + "/SaveGame/EggFriend"));
        Assert.True(Played(6));
        Host.Run(0.6f);
        Assert.InRange(bar.GetComponent<CanvasGroup>().alpha, 0, 0.05f);
    }

    [Fact]
    public void TheConnectionBarStepsItsImagesThenFadesToANewDay()
    {
        // In connection mode on BootScene, the steps light in order. Once the fill passes 150
        // wide, step 1 is lit and shows sprite 1 while step 2 is still off. When the scene
        // changes, every step is lit and the next scene is LoginScene.
        SceneManager.LoadScene("BootScene");
        Fader();
        Download_Animate bar = Bar(0, true);
        RunUntil(() => bar.BarRect.sizeDelta.x > 150, 40);
        Assert.True(bar.ConnectionBools[1] && !bar.ConnectionBools[2]);
        Assert.Equal(bar.ConnectionImages[1], bar.ConnectionLocations[1].GetComponent<Image>().sprite);
        RunUntil(() => SceneManager.GetActiveScene().name != "BootScene", 40);
        Assert.True(bar.ConnectionBools.All(b => b));
        Assert.Equal("LoginScene", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("", "BootScene")]
    [InlineData("Day1End,Day3End", "LoginGrayScene")]
    [InlineData("Day1End,Day3End,Day4GrayEnd", "LoginScene")]
    public void TheBootSceneSkipsToTheLoginOnceDayOneEnded(string flags, string scene)
    {
        // RemoveEmptyEntries makes the "" row add no flags at all.
        foreach (string flag in flags.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
        {
            ReminderHolder.FlagDatabase.Add(flag, 1);
        }
        SceneManager.LoadScene("BootScene");
        // With event type 5 in connection mode, one frame decides the scene. With no flags it
        // stays on BootScene, Day1End with Day3End jumps to LoginGrayScene, and adding Day4GrayEnd
        // jumps to LoginScene.
        Bar(5, true);
        Host.Step();
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheWaitingBarsActAfterFourSeconds()
    {
        // The Welcome window starts transparent and hosts the type -1 bar, whose icon is cleared;
        // a type -2 bar sits on the canvas.
        GameObject window = DesktopScene.Child(DesktopScene.Canvas, "Welcome", typeof(CanvasGroup));
        window.AddComponent<FadeIn>().FadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        window.GetComponent<CanvasGroup>().alpha = 0;
        DesktopScene.Child(null, "Hello");
        Fader();
        SceneManager.LoadScene("BootScene");
        Bar(-1, false, window).IconToReveal = null;
        Bar(-2, false);
        // "Hello" is still present at 3.9 s and gone by 4.7 s. By then the Welcome window is
        // opaque and the scene is LoginScene.
        Host.Run(3.9f);
        Assert.NotNull(GameObject.Find("Hello"));
        Host.Run(0.8f);
        Assert.Null(GameObject.Find("Hello"));
        Assert.Equal(1, window.GetComponent<CanvasGroup>().alpha);
        Assert.Equal("LoginScene", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Each row gives the start scene, day, flags and expected next scene. On LoginScene the
    /// highest completed day flag wins: all four lead to Day4, one fewer leads to Day4Gray, and no
    /// flags lead to TestScene.
    /// </summary>
    [Theory]
    [InlineData("BootScene", 1, "", "LoginScene")]
    [InlineData("LoginScene", 0, "Day1End,Day2End,Day3End,Day4GrayEnd", "Day4")]
    [InlineData("LoginScene", 0, "Day1End,Day2End,Day3End", "Day4Gray")]
    [InlineData("LoginScene", 0, "Day1End,Day2End", "Day3")]
    [InlineData("LoginScene", 0, "Day1End", "Day2")]
    [InlineData("LoginScene", 0, "", "TestScene")]
    [InlineData("Day4Gray", 9, "", "LoginScene")]
    [InlineData("Day3", 3, "", "LoginGrayScene")]
    [InlineData("Day4", 4, "", "EndingScene")]
    [InlineData("EndingScene", 0, "", "CreditsScene")]
    [InlineData("LoginGrayScene", 0, "", "Day4Gray")]
    public void ANewDayLoadsTheNextSceneBySceneFlagsAndDay(string from, int day, string flags, string to)
    {
        foreach (string flag in flags.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
        {
            ReminderHolder.FlagDatabase.Add(flag, 1);
        }
        // The overlay gets one frame before the scene and day are set, so the fade starts from an
        // already running transition.
        Transition fade = Fader();
        Host.Step();
        SceneManager.LoadScene(from);
        ReminderHolder.DayNumber = day;
        fade.StartFadeToNewDay();
        Host.Run(0.2f);
        // Day 4 is the only row still on its starting scene after 0.2 s. Every row reaches its
        // target by 0.4 s, with the overlay opaque to three decimals and DayNumber reset to 0.
        Assert.Equal(day == 4 ? from : to, SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal(to, SceneManager.GetActiveScene().name);
        Assert.Equal(1, fade.GetComponent<CanvasGroup>().alpha, 3);
        Assert.Equal(0, ReminderHolder.DayNumber);
    }

    [Fact]
    public void TheCreditsSceneQuits()
    {
        Transition fade = Fader();
        Host.Step();
        SceneManager.LoadScene("CreditsScene");
        // Fading to a new day from CreditsScene quits the application instead of loading a scene.
        fade.StartFadeToNewDay();
        Host.Run(0.2f);
        Assert.True(Application.IsQuit);
    }

    /// <summary>
    /// The day ends only when the flag matches the day. Day 1 needs Day1End and day 2 does not
    /// accept it; day 4 needs Day4End and day 9 needs Day4GrayEnd.
    /// </summary>
    [Theory]
    [InlineData(1, "Day1End", true)]
    [InlineData(2, "Day1End", false)]
    [InlineData(4, "Day4End", true)]
    [InlineData(9, "Day4GrayEnd", true)]
    public void TheDayEndsOnlyWithItsEndFlagAndIsSavedEitherWay(int day, string flag, bool ends)
    {
        ReminderHolder.FlagDatabase.Add(flag, 1);
        Transition fade = Fader();
        Host.Step();
        SceneManager.LoadScene("Day");
        ReminderHolder.DayNumber = day;
        fade.CheckForDayEnd();
        // CheckForDayEnd saves the flags at once, whether or not the day then ends.
        Assert.Equal(flag + ":1", SavedFlags(SaveFolder));
        Host.Run(0.5f);
        Assert.Equal(ends, SceneManager.GetActiveScene().name != "Day");
        // When the day does not end, sound 7 is played instead of a scene change.
        Assert.Equal(!ends, Played(7));
    }

    [Fact]
    public void TheTransitionFadesOutShowsItselfAndShakesTheDesktopLocked()
    {
        Transition fade = Fader();
        Host.Step();
        fade.GetComponent<CanvasGroup>().alpha = 1;
        // With IsFadeIn set to 2 the overlay fades from 1 to 0 within 0.2 s, and the text child
        // ends inactive.
        fade.IsFadeIn = 2;
        Host.Run(0.2f);
        Assert.Equal(0, fade.GetComponent<CanvasGroup>().alpha, 3);
        Assert.False(fade.transform.GetChild(1).gameObject.activeSelf);
        fade.GetComponent<Image>().enabled = false;
        fade.transform.GetChild(1).gameObject.SetActive(true);
        fade.transform.GetChild(1).GetComponent<Text>().enabled = false;
        // SetTransition turns the overlay Image and the text back on after both were disabled.
        fade.SetTransition();
        Assert.True(fade.GetComponent<Image>().enabled && fade.transform.GetChild(1).GetComponent<Text>().enabled);
        fade.TextCamObj = DesktopScene.Child(null, "Text_Camera", typeof(SimpleCRT));
        fade.LockWallpaper = new Sprite();
        fade.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        Transform scene = fade.transform.parent;
        GameObject background = DesktopScene.Child(scene.gameObject, "Background", typeof(Image), typeof(CanvasGroup));
        // Detaching and re-attaching the overlay moves it after Background in the parent's sibling
        // order.
        fade.transform.SetParent(null, false);
        fade.transform.SetParent(scene, false);
        background.AddComponent<Background_Reset>().FadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // After 1 s the text camera's jitter is between 0.5 and 0.6. By 4.2 s its wobble has
        // settled at 0.05 and the background shows LockWallpaper.
        fade.LockDesktopStart(false);
        Host.Run(1);
        Assert.InRange(fade.TextCamObj.GetComponent<SimpleCRT>().mat.GetFloat("_Jitter"), 0.5f, 0.6f);
        Host.Run(3.2f);
        Assert.Equal(0.05f, fade.TextCamObj.GetComponent<SimpleCRT>().mat.GetFloat("_Wobble"), 3);
        Assert.Equal(fade.LockWallpaper, background.GetComponent<Image>().sprite);
    }

    [Fact]
    public void TheShutdownShowsItsAnimationForSixtyFramesThenTheTransition()
    {
        Transition fade = Fader();
        // The overlay's parent is renamed Scene_Transition for this test.
        fade.transform.parent.name = "Scene_Transition";
        fade.GetComponent<Image>().enabled = false;
        Animation shutdown = DesktopScene.Child(null, "Shutdown", typeof(Animator), typeof(SpriteRenderer)).AddComponent<Animation>();
        Host.Step();
        // PlayAnim switches the animator to ShutdownAnimation. The sprite stays visible for 59
        // more frames and is hidden on the 60th, the frame the transition Image is enabled.
        shutdown.PlayAnim();
        Assert.Equal("ShutdownAnimation", shutdown.anim.CurrentState);
        for (int x = 0; x < 59; x++)
        {
            Host.Step();
        }
        Assert.True(shutdown.sRend.enabled);
        Host.Step();
        Assert.False(shutdown.sRend.enabled);
        Assert.True(fade.GetComponent<Image>().enabled);
    }

    [Fact]
    public void TheEndingPlaysElevenSlidesThenFadesToANewDay()
    {
        Transition fade = Fader();
        Host.Step();
        SceneManager.LoadScene("EndingScene");
        // The ending is given eleven slides of one second each, and the overlay as the transition
        // it hands over to.
        FinalCutsceneLogic ending = DesktopScene.Child(null, "Ending", typeof(AudioSource), typeof(Image)).AddComponent<FinalCutsceneLogic>();
        ending.Transition = fade.gameObject;
        ending.CutsceneSlides = Enumerable.Range(0, 11).Select(x => new Sprite { name = "Slide" + x }).ToArray();
        ending.TimeForEachSlide = Enumerable.Repeat(1f, 11).ToArray();
        // At 2.05 s the music is playing on Slide0, ten seconds later Slide10 shows, and 1.3 s
        // after that the scene is CreditsScene.
        Host.Run(2.05f);
        Assert.True(ending.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Slide0", ending.GetComponent<Image>().sprite.name);
        Host.Run(10);
        Assert.Equal("Slide10", ending.GetComponent<Image>().sprite.name);
        Host.Run(1.3f);
        Assert.Equal("CreditsScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheCreditsTypeFiveBlocksThenTheSaveHoldsOnlyTheEnding()
    {
        ReminderHolder.FlagDatabase.Add("Day1End", 1);
        GameObject credits = DesktopScene.Child(null, "Credits");
        CreditsLogic logic = Added<CreditsLogic>(credits, c =>
        {
            // Five text blocks receive the five strings in order.
            c.Credits_Items = Enumerable.Range(0, 5).Select(x => DesktopScene.Child(credits, "Block" + x, typeof(TMP_Text)).GetComponent<TMP_Text>()).ToArray();
            c.String_List = new[] { "Story", "Art", "Music", "Code", "Thanks" };
        });
        // The loop starts at 5, so the three extra children are named Spacer5 to Spacer7 and
        // follow the five blocks.
        for (int x = 5; x < 8; x++)
        {
            DesktopScene.Child(credits, "Spacer" + x);
        }
        Transition fade = Fader();
        fade.transform.SetParent(credits.transform, false);
        SceneManager.LoadScene("CreditsScene");
        // Typing starts near 3 s, one letter at a time: "S" at 3.02 s, the whole word by 3.52 s
        // and the next block's first letter by 6.52 s.
        Host.Run(3.02f);
        Assert.Equal("S", logic.Credits_Items[0].text);
        Host.Run(0.5f);
        Assert.Equal("Story", logic.Credits_Items[0].text);
        Host.Run(3);
        Assert.Equal("A", logic.Credits_Items[1].text);
        Host.Run(16);
        Assert.Equal(new[] { "Story", "Art", "Music", "Code", "Thanks" }, logic.Credits_Items.Select(t => t.text));
        // Once all blocks are typed, the save holds only SeeYouSpaceCowboy, so the Day1End flag
        // seeded above is not kept, and the application quits.
        Assert.Equal("SeeYouSpaceCowboy:69", SavedFlags(SaveFolder));
        Assert.True(Application.IsQuit);
        // A Secret object with a sender string and a transparent CanvasGroup becomes opaque within
        // 0.2 s.
        AlternateLinkHolder secret = Added<AlternateLinkHolder>(DesktopScene.Child(null, "Secret", typeof(CanvasGroup)), a => a.SenderString = "!");
        secret.GetComponent<CanvasGroup>().alpha = 0;
        Host.Run(0.2f);
        Assert.Equal(1, secret.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void SavedFlagsComeBackInTheNextRun()
    {
        ReminderHolder.FlagDatabase.Add("Day1End", 1);
        ReminderHolder.FlagDatabase.Add("DollSent", 89);
        // ConvertDictionaryToString writes the flags in insertion order as
        // "Day1End:1,DollSent:89".
        DesktopScene.MainCamera.GetComponent<ReminderHolder>().ConvertDictionaryToString();
        Assert.Equal("Day1End:1,DollSent:89", SavedFlags(SaveFolder));
        ReminderHolder.FlagDatabase.Clear();
        // After the dictionary is cleared, NewRun restores both entries with their values from the
        // file.
        NewRun();
        Assert.Equal(89, ReminderHolder.FlagDatabase["DollSent"]);
        Assert.Equal(2, ReminderHolder.FlagDatabase.Count);
        // A ReminderHolder whose SceneDayNumber is 3 sets the static DayNumber to 3.
        Added<ReminderHolder>(DesktopScene.Child(null, "Day_Three_Camera"), r => r.SceneDayNumber = 3);
        Assert.Equal(3, ReminderHolder.DayNumber);
    }

    [Fact]
    public void TurningOffSavesAndQuitsAndErasingLeavesNoSave()
    {
        ReminderHolder.FlagDatabase.Add("Day2End", 1);
        IconLauncher power = DesktopScene.Child(null, "Power").AddComponent<IconLauncher>();
        // TurnOff saves the flags and quits after one frame. EraseAllData then removes the whole
        // SaveGame folder and empties the dictionary.
        power.TurnOff();
        Host.Step();
        Assert.True(Application.IsQuit);
        Assert.Equal("Day2End:1", SavedFlags(SaveFolder));
        power.EraseAllData();
        Assert.False(Directory.Exists(SaveFolder + "/SaveGame"));
        Assert.Empty(ReminderHolder.FlagDatabase);
    }

    [Fact]
    public void ASoundWindowListsItsMediaOutsideGrayMode()
    {
        // A Notes dialog is opened and given a frame before the Player window is created.
        DesktopScene.Window(DesktopScene.WindowInFocus, "Notes", WindowTypes.Dialog);
        Host.Step();
        Directory.CreateDirectory(SaveFolder + "/Music");
        // b.wav is written before a.wav, yet the list shows a.wav first, so the entries come out
        // sorted by name.
        File.WriteAllText(SaveFolder + "/Music/b.wav", "");
        File.WriteAllText(SaveFolder + "/Music/a.wav", "");
        GameObject window = DesktopScene.Window(DesktopScene.WindowInFocus, "Player", WindowTypes.Sound);
        GameObject list = DesktopScene.Child(window, "List");
        for (int x = 0; x < 3; x++)
        {
            DesktopScene.Child(list, "Track" + x, typeof(Text));
        }
        window.GetComponent<WindowMovement_Helper>().ChildReference = list;
        window.GetComponent<WindowMovement_Helper>().FilePath = "Music";
        Host.Step();
        // Three Track slots exist for two files: the two used slots are active and filled, and the
        // third is inactive.
        Assert.Equal(new[] { "a.wav", "b.wav" }, list.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text));
        // In gray mode a sound window in the same folder leaves its track text empty.
        ReminderHolder.Graymode = true;
        GameObject gray = DesktopScene.Window(DesktopScene.WindowInFocus, "Gray_Player", WindowTypes.Sound);
        gray.GetComponent<WindowMovement_Helper>().ChildReference = DesktopScene.Child(gray, "List");
        DesktopScene.Child(gray.GetComponent<WindowMovement_Helper>().ChildReference, "Track", typeof(Text));
        gray.GetComponent<WindowMovement_Helper>().FilePath = "Music";
        Host.Step();
        Assert.Equal("", gray.GetComponent<WindowMovement_Helper>().ChildReference.GetComponentInChildren<Text>().text);
    }
}
