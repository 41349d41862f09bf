/*
 * Tests the desktop toys: the doll dress-up window, the two egg pet variants and the cat. Each
 * test builds just enough scene through DesktopScene and reflection, then drives the toy with its
 * public buttons, simulated keys and host time. Doll wires Doll_Logic's image slots and sprite
 * lists with sprites named after their list plus an index, so the shown part can be identified by
 * name. Egg builds the pet's screen and fills the component's public fields by reflection.
 * PlayRound answers the mini game by finding whichever prompt bubble is active. Cat instantiates a
 * Neko prefab so its startup runs. Flags and the day number in ReminderHolder, set before a toy is
 * built, choose its variants.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToyTests : SceneTest
{
    string Flag;

    /// <summary>
    /// Names run from name0 to name(count-1). For example, Sprites("Hair", 4) gives Hair0, Hair1,
    /// Hair2 and Hair3.
    /// </summary>
    static Sprite[] Sprites(string name, int count) { return Enumerable.Range(0, count).Select(x => new Sprite { name = name + x }).ToArray(); }

    Doll_Logic Doll()
    {
        // The tagged texture camera and its glitch material are created before the doll, so they
        // already exist when the doll starts on the next step.
        GameObject camera = DesktopScene.Tagged(DesktopScene.Child(null, "Texture_Camera", typeof(SimpleCRT), typeof(Camera)), "TextureCamera");
        camera.AddComponent<GlitchCamera>().GlitchMaterial = new Material();
        GameObject window = DesktopScene.Window(DesktopScene.WindowInFocus, "Doll_Window", WindowTypes.Doll_Atelier);
        GameObject doll = DesktopScene.Child(window.transform.Find("Window_Main").gameObject, "Doll");
        window.GetComponent<WindowMovement_Helper>().ChildReference = doll;
        Doll_Logic logic = doll.AddComponent<Doll_Logic>();
        foreach (string part in new[] { "Body", "Hair", "Top", "Bottom", "Acc1", "Acc2", "Acc3" })
        {
            // Each part's image goes into the field named part plus Obj, for example HairObj. If a
            // name does not match, GetField returns null and SetValue throws.
            typeof(Doll_Logic).GetField(part + "Obj").SetValue(logic, DesktopScene.Child(doll, part, typeof(Image)).GetComponent<Image>());
        }
        // Each list's sprites are named after it: Tops holds Tops0, Tops1 and Tops2.
        foreach ((string list, int count) in new[] { ("Hair", 4), ("Tops", 3), ("Bottoms", 4), ("Bodies", 2), ("Acc1", 2), ("Acc2", 2), ("Acc3", 2) })
        {
            // The lists are filled before the step that starts the doll, so flags already in
            // FlagDatabase can append extras to them at startup.
            typeof(Doll_Logic).GetField(list).SetValue(logic, Sprites(list, count).ToList());
        }
        foreach (string list in new[] { "SecretAcc", "SecretTops", "SecretBottoms", "FurryAcc1", "FurryAcc2", "FurryAcc3", "SuperSecretHair", "SuperSecretTops", "SuperSecretBottoms" })
        {
            // These one-sprite lists hold items such as SecretAcc0, which the download and cheat
            // flags add to the base lists.
            typeof(Doll_Logic).GetField(list).SetValue(logic, Sprites(list, 1).ToList());
        }
        logic.FurryBod = new Sprite { name = "FurryBody" };
        logic.FileName = "Doll";
        logic.NewFileName = "My doll";
        logic.IconPrefab = DesktopScene.Prefab("ImageIcon", typeof(Image), typeof(IconLauncher));
        DesktopScene.Child(logic.IconPrefab, "Label", typeof(Text));
        // This is a static event, so Flag keeps the last app name raised by any doll.
        Doll_Logic.DollFlag += app => Flag = app;
        // The startup step shows the first sprite of each list, for example Hair0.
        Host.Step();
        return logic;
    }

    [Fact]
    public void EachDollPartWrapsAroundBothEnds()
    {
        Doll_Logic doll = Doll();
        // From index 0, HairDown wraps to the last of four sprites, Hair3, and HairUp then wraps
        // back to Hair0.
        doll.HairDown();
        Assert.Equal("Hair3", doll.HairObj.sprite.name);
        doll.HairUp();
        Assert.Equal("Hair0", doll.HairObj.sprite.name);
        doll.TopDown();
        doll.BottomDown();
        doll.BodyDown();
        doll.Acc1Down();
        doll.Acc2Down();
        doll.Acc3Down();
        // Stepping each other part down once from index 0 lands on its last sprite. Tops has three
        // sprites, so the result is Tops2, and Bodies has two, so it is Bodies1.
        Assert.Equal(new[] { "Tops2", "Bottoms3", "Bodies1", "Acc11", "Acc21", "Acc31" }, new[] { doll.TopObj, doll.BottomObj, doll.BodyObj, doll.Acc1Obj, doll.Acc2Obj, doll.Acc3Obj }.Select(i => i.sprite.name));
        doll.TopUp();
        doll.BottomUp();
        doll.BodyUp();
        doll.Acc1Up();
        doll.Acc2Up();
        doll.Acc3Up();
        Assert.Equal(new[] { "Tops0", "Bottoms0", "Bodies0", "Acc10", "Acc20", "Acc30" }, new[] { doll.TopObj, doll.BottomObj, doll.BodyObj, doll.Acc1Obj, doll.Acc2Obj, doll.Acc3Obj }.Select(i => i.sprite.name));
    }

    [Fact]
    public void DownloadsAndTheCheatAddTheirItems()
    {
        // The flags must be in place before Doll() so the doll sees them when it starts.
        foreach (string flag in new[] { "DownloadMinori", "DownloadFurry", "CutiePatootie" })
        {
            ReminderHolder.FlagDatabase.Add(flag, 1);
        }
        Doll_Logic doll = Doll();
        // With all three flags set, Acc1 gains SecretAcc0 and then FurryAcc10 after its two base
        // sprites, and Tops gains SecretTops0 and then SuperSecretTops0.
        Assert.Equal(new[] { "Acc10", "Acc11", "SecretAcc0", "FurryAcc10" }, doll.Acc1.Select(s => s.name));
        Assert.Equal(new[] { "Tops0", "Tops1", "Tops2", "SecretTops0", "SuperSecretTops0" }, doll.Tops.Select(s => s.name));
        Assert.Equal("SuperSecretBottoms0", doll.Bottoms.Last().name);
        Assert.Equal("SuperSecretHair0", doll.Hair.Last().name);
        Assert.Equal("FurryBody", doll.Bodies.Last().name);
        Assert.Equal("FurryAcc30", doll.Acc3.Last().name);
    }

    IconLauncher DollBarButton(string name)
    {
        // Builds the path SMB_Doll/File/Menu/name under the system bar, tags the bar SMB_Doll and
        // returns an IconLauncher on the named item.
        GameObject bar = DesktopScene.Tagged(DesktopScene.Child(DesktopScene.SystemBar, "SMB_Doll"), "SMB_Doll");
        return DesktopScene.Child(DesktopScene.Child(DesktopScene.Child(bar, "File"), "Menu"), name).AddComponent<IconLauncher>();
    }

    [Fact]
    public void SavingTheDollWritesNumberedPicturesWithDesktopIcons()
    {
        Doll_Logic doll = Doll();
        IconLauncher save = DollBarButton("Save");
        // One step lets the launcher start before SaveFile is called.
        Host.Step();
        save.SaveFile();
        Host.Step();
        save.SaveFile();
        Host.Step();
        // Two saves produce Doll0.png and Doll1.png in SaveFolder, each with a desktop icon
        // labelled with NewFileName.
        foreach (string file in new[] { "Doll0.png", "Doll1.png" })
        {
            byte[] png = File.ReadAllBytes(Path.Combine(SaveFolder, file));
            // Compares the leading signature bytes and eight fixed header bytes at offset 16, so
            // both saved pictures must share the same header.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
            Assert.Equal(new byte[] { 0, 0, 1, 194, 0, 0, 1, 169 }, png.Skip(16).Take(8));
        }
        Assert.Equal(new[] { "My doll", "My doll" }, DesktopScene.Icons.transform.Cast<Transform>().Select(i => i.GetChild(0).GetComponent<Text>().text));
        Assert.NotNull(DesktopScene.Icons.transform.GetChild(0).GetComponent<IconLauncher>().ImageFileToLaunch);
        Assert.Equal(2, ReminderHolder.DesktopFiles.Count);
        // The screenshot coroutine runs with dataPath set to SaveFolder plus a trailing slash.
        Application.dataPath = SaveFolder + "/";
        // The main camera gets its own GlitchCamera, whose OtherCam points at the Texture_Camera
        // built in Doll.
        Added<GlitchCamera>(DesktopScene.MainCamera, g => { g.GlitchMaterial = new Material(); g.OtherCam = GameObject.Find("Texture_Camera").GetComponent<Camera>(); });
        doll.StartCoroutine(doll.NeoScreenshot());
        Host.Run(0.1f);
        // After 0.1 seconds of the coroutine, the hair image's sprite has a texture.
        Assert.True(doll.HairObj.sprite.texture != null);
    }

    /// <summary>
    /// Each case steps hair, top and bottom up from index 0. The first case ends on Hair3, Tops0
    /// and Bottoms3 on day 2, which is judged 2 and sends DollSent. Day 3 sends DollSent_Day3
    /// instead.
    /// </summary>
    [Theory]
    [InlineData(2, 3, 0, 3, 2, "DollSent")]
    [InlineData(3, 0, 2, 1, 1, "DollSent_Day3")]
    [InlineData(2, 1, 1, 0, 0, "DollSent")]
    public void SharingTheDollGetsItJudgedByHairTopAndBottom(int day, int hair, int top, int bottom, int judgement, string sent)
    {
        ReminderHolder.DayNumber = day;
        Doll_Logic doll = Doll();
        for (int x = 0; x < hair; x++) doll.HairUp();
        for (int x = 0; x < top; x++) doll.TopUp();
        for (int x = 0; x < bottom; x++) doll.BottomUp();
        DollBarButton("Share");
        Host.Step();
        // The Share item is found by name after the step that lets it start.
        GameObject.Find("Share").GetComponent<IconLauncher>().ShareFile();
        Host.Step();
        ReminderHolder holder = DesktopScene.MainCamera.GetComponent<ReminderHolder>();
        // The judgement and the image are read from the ReminderHolder on the main camera.
        Assert.Equal(judgement, holder.DollJudgement);
        Assert.NotNull(holder.DollImg);
        Assert.Equal(new[] { sent }, ReminderHolder.FlagDatabase.Keys);
        Assert.Equal("Doll", Flag);
    }

    /// <summary>The pet toy's screen: background, pet, prompt text, menu cursor and stat bubbles.</summary>
    static T Egg<T>(bool sprites) where T : MonoBehaviour
    {
        GameObject toy = DesktopScene.Child(DesktopScene.Canvas, "Egg_Friend");
        GameObject background = DesktopScene.Child(toy, "Background", typeof(Image));
        DesktopScene.Child(background, "Home", typeof(SpriteRenderer), typeof(Image));
        GameObject stats = DesktopScene.Child(toy, "Stats");
        GameObject hunger = DesktopScene.Child(stats, "Hunger"), happy = DesktopScene.Child(stats, "Happiness");
        // Stats starts hidden, and the menu test expects it active after the stats entry is
        // chosen.
        stats.SetActive(false);
        // A bubble is an Image when sprites is true, as the NewAnim variant uses, and a
        // SpriteRenderer otherwise. Every bubble starts inactive.
        Func<GameObject, string, GameObject> hidden = (parent, name) =>
        {
            GameObject bubble = DesktopScene.Child(parent, name, sprites ? typeof(Image) : typeof(SpriteRenderer));
            bubble.SetActive(false);
            return bubble;
        };
        // The callback fills T's public fields by reflection. Each name must match a field of T,
        // or GetField returns null and SetValue throws.
        return Added<T>(toy, egg =>
        {
            typeof(T).GetField("BackgroundImages").SetValue(egg, Sprites("Background", 4));
            typeof(T).GetField("BackgroundObj").SetValue(egg, background);
            typeof(T).GetField("HungerBubbles").SetValue(egg, Enumerable.Range(0, 5).Select(x => hidden(hunger, "Hunger" + x)).ToArray());
            typeof(T).GetField("HappinessBubbles").SetValue(egg, Enumerable.Range(0, 5).Select(x => hidden(happy, "Happy" + x)).ToArray());
            typeof(T).GetField("TextObj").SetValue(egg, DesktopScene.Child(toy, "Text", typeof(Text)));
            // Builds five positions spaced 10 units apart along x.
            typeof(T).GetField("LocationList").SetValue(egg, Enumerable.Range(0, 5).Select(x => new Vector3(x * 10, 0, 0)).ToArray());
            typeof(T).GetField("FriendObj").SetValue(egg, DesktopScene.Child(toy, "Friend", typeof(Animator), typeof(Image)));
            // Four cursor objects, one for each menu entry; the menu test expects only the
            // selected one to be active.
            typeof(T).GetField("CursorLocations").SetValue(egg, Enumerable.Range(0, 4).Select(x => DesktopScene.Child(toy, "Cursor" + x)).ToArray());
            if (sprites)
            {
                // Only the sprite variant gets its 17 animation frames.
                typeof(T).GetField("Animations").SetValue(egg, Sprites("Frame", 17));
            }
        });
    }

    static GameObject[] Bubbles(object egg, string field) { return (GameObject[])egg.GetType().GetField(field).GetValue(egg); }
    /// <summary>
    /// Reads a private instance int by name, such as Happiness or Weight. The unboxing cast throws
    /// if the field is not an int.
    /// </summary>
    static int Field(object egg, string field) { return (int)egg.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(egg); }

    /// <summary>Answers each prompt of the mini game with the button it shows, pressed so many times, then lets the round time out.</summary>
    static void PlayRound(MonoBehaviour egg, int right, int presses = 1)
    {
        GameObject[] prompts = Bubbles(egg, "HungerBubbles");
        for (int x = 0; x < right; x++)
        {
            // The prompts are hunger bubbles 1 to 3. The loop waits until one of them is active,
            // and its index picks the matching Button1, Button2 or Button3.
            RunUntil(() => prompts.Skip(1).Take(3).Any(p => p.activeSelf));
            int prompt = Array.FindIndex(prompts, 1, 3, p => p.activeSelf);
            for (int press = 0; press < presses; press++)
            {
                // When presses is above one, the same button is pressed again on the same prompt.
                egg.GetType().GetMethod("Button" + prompt).Invoke(egg, null);
                Host.Step();
            }
        }
        // Two seconds with no answer let the round time out.
        Host.Run(2);
    }

    [Fact]
    public void TheEggFriendsMenuMovesSelectsAndGoesHome()
    {
        EggLogic egg = Egg<EggLogic>(false);
        Host.Step();
        GameObject[] cursor = egg.CursorLocations;
        // Z moves the cursor from entry 0 to entry 1. Three Button1 presses then wrap it through 2
        // and 3 back to 0, since there are four entries.
        Input.PressKey(KeyCode.Z);
        Host.Step();
        Assert.True(cursor[1].activeSelf && !cursor[0].activeSelf);
        egg.Button1();
        egg.Button1();
        egg.Button1();
        Assert.True(cursor[0].activeSelf && !cursor[3].activeSelf);
        // X selects entry 0, which shows the stats and switches to Background1. C then returns to
        // Background0.
        Input.PressKey(KeyCode.X);
        Host.Step();
        Assert.True(GameObject.Find("Stats").activeSelf);
        Assert.Equal("Background1", egg.BackgroundObj.GetComponent<Image>().sprite.name);
        Input.PressKey(KeyCode.C);
        Host.Step();
        Assert.Equal("Background0", egg.BackgroundObj.GetComponent<Image>().sprite.name);
        // Button1 then Button2 moves to the next entry and selects it, which plays Munch_Evo1.
        egg.Button1();
        egg.Button2();
        Assert.Equal("Munch_Evo1", egg.FriendObj.GetComponent<Animator>().CurrentState);
        Host.Run(3.6f);
        Assert.Equal("Background0", egg.BackgroundObj.GetComponent<Image>().sprite.name);
        // Samples the friend's position four times, 0.6 seconds apart. More than one distinct
        // position shows it moves while at home.
        Vector3[] walk = Enumerable.Range(0, 4).Select(x => { Host.Run(0.6f); return egg.FriendObj.transform.localPosition; }).ToArray();
        Assert.True(walk.Distinct().Count() > 1);
        egg.Button1();
        egg.Button1();
        egg.Button2();
        Assert.Equal("Happy_Evo1", egg.FriendObj.GetComponent<Animator>().CurrentState);
    }

    /// <summary>
    /// Fifteen right answers give Happy_Evo1, sound 9 and Happiness 3, while fourteen give
    /// Cry_Evo1, sound 7 and Happiness 0. The cutoff therefore lies between 14 and 15.
    /// </summary>
    [Theory]
    [InlineData(15, "Happy_Evo1", 9, 3)]
    [InlineData(14, "Cry_Evo1", 7, 0)]
    public void TheMiniGameCountsDownAndScoresTheRound(int right, string mood, int sound, int happier)
    {
        EggLogic egg = Egg<EggLogic>(false);
        Host.Step();
        // Moves the cursor to entry 2 and selects it. A second Button2 half a second later starts
        // the countdown, which shows "3" after another 1.05 seconds and hides the text 3 seconds
        // after that.
        egg.Button1();
        egg.Button1();
        egg.Button2();
        Host.Run(0.5f);
        egg.Button2();
        Host.Run(1.05f);
        Assert.Equal("3", egg.TextObj.GetComponent<Text>().text);
        Host.Run(3);
        Assert.False(egg.TextObj.GetComponent<Text>().enabled);
        PlayRound(egg, right);
        Assert.Equal(mood, egg.FriendObj.GetComponent<Animator>().CurrentState);
        Assert.True(Played(sound));
        Assert.Equal(happier, Field(egg, "Happiness"));
    }

    [Fact]
    public void AWrongPressEndsTheRoundAsALoss()
    {
        EggLogic egg = Egg<EggLogic>(false);
        Host.Step();
        egg.Button1();
        egg.Button1();
        egg.Button2();
        PlayRound(egg, 2);
        RunUntil(() => egg.HungerBubbles.Skip(1).Take(3).Any(p => p.activeSelf));
        int prompt = Array.FindIndex(egg.HungerBubbles, 1, 3, p => p.activeSelf);
        // Presses a different button than the one prompted: prompt 1 maps to Button2, 2 to Button3
        // and 3 to Button1.
        egg.GetType().GetMethod("Button" + (prompt % 3 + 1)).Invoke(egg, null);
        Host.Run(2);
        Assert.Equal("Cry_Evo1", egg.FriendObj.GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void TheStatEggShowsItsStatsEatsAndGetsHungryWithTime()
    {
        EggLogic_NewAnim egg = Egg<EggLogic_NewAnim>(true);
        // The flag is already set once the component has been added, before any step runs.
        Assert.True(ReminderHolder.FlagDatabase.ContainsKey("DownloadEggFriend"));
        Host.Step();
        // Selecting entry 0 shows three of the five bubbles for both hunger and happiness.
        egg.Button2();
        Assert.Equal(3, egg.HungerBubbles.Count(b => b.activeSelf));
        Assert.Equal(3, egg.HappinessBubbles.Count(b => b.activeSelf));
        egg.Button1();
        egg.Button2();
        // Feeding from entry 1 sets the private Weight field to 16.
        Assert.Equal(16, Field(egg, "Weight"));
        Host.Run(6);
        Assert.Equal("Background0", egg.BackgroundObj.GetComponent<Image>().sprite.name);
        // Six rounds of Button3 followed by 5 seconds of time come before the stats are opened
        // again.
        for (int x = 0; x < 6; x++)
        {
            egg.Button3();
            Host.Run(5);
        }
        egg.Button3();
        egg.Button1();
        egg.Button1();
        egg.Button1();
        egg.Button2();
        Assert.Equal(3, egg.HungerBubbles.Count(b => b.activeSelf));
    }

    /// <summary>
    /// Ten right answers show "+ Happy!", and forty also set EggRecord. Nine show the count "9",
    /// even when each prompt is pressed twice, so extra presses on one prompt do not raise the
    /// score.
    /// </summary>
    [Theory]
    [InlineData(10, "+ Happy!", false)]
    [InlineData(40, "+ Happy!", true)]
    [InlineData(9, "9", false)]
    [InlineData(9, "9", false, 2)]
    public void TheStatEggsRoundMakesItHappyFromTenAndRecordsForty(int right, string text, bool record, int presses = 1)
    {
        EggLogic_NewAnim egg = Egg<EggLogic_NewAnim>(true);
        Host.Step();
        egg.Button1();
        egg.Button1();
        egg.Button2();
        PlayRound(egg, right, presses);
        Assert.Equal(text, egg.TextObj.GetComponent<Text>().text);
        Assert.Equal(record, ReminderHolder.FlagDatabase.ContainsKey("EggRecord"));
        // Waits for the screen to return to Background0 before reopening the stats.
        RunUntil(() => egg.BackgroundObj.GetComponent<Image>().sprite.name == "Background0");
        egg.Button1();
        egg.Button1();
        egg.Button2();
        // After a happy round all five happiness bubbles show; otherwise three do.
        Assert.Equal(text == "+ Happy!" ? 5 : 3, egg.HappinessBubbles.Count(b => b.activeSelf));
    }

    static Cat_Logic Cat()
    {
        // The prefab is tagged Neko and has CatSpeed 1. Instantiating it and stepping once runs
        // its startup.
        GameObject prefab = DesktopScene.Window(null, "Neko_Window", WindowTypes.Neko);
        prefab.tag = "Neko";
        prefab.AddComponent<Animator>();
        prefab.AddComponent<Cat_Logic>().CatSpeed = 1;
        GameObject cat = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Host.Step();
        return cat.GetComponent<Cat_Logic>();
    }

    [Fact]
    public void TheCatSitsInFocusThenLicksAndSleepsWhenItStopsChasing()
    {
        Cat_Logic cat = Cat();
        Animator anim = cat.GetComponent<Animator>();
        Assert.Equal(DesktopScene.WindowInFocus.transform, cat.transform.parent);
        // At startup the cat parents itself under WindowInFocus, takes a scale of 175 and switches
        // the system bar's menu to SMB_5.
        Assert.Equal(new Vector3(175, 175, 1), cat.transform.localScale);
        Assert.Equal("SMB_5(Clone)", DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentMenu.name);
        Assert.Equal(1, anim.GetInteger("State"));
        IconLauncher bar = DesktopScene.Child(null, "Cat_Bar").AddComponent<IconLauncher>();
        Host.Step();
        bar.CatToggle();
        // Toggling from the bar plays sound 4, and a second toggle is sent before petting.
        Assert.True(Played(4));
        bar.CatToggle();
        bar.CatPet();
        Assert.Equal(1, anim.GetInteger("State"));
        // After petting, the state goes from 1 to 2 once 10.1 seconds pass, and to 3 ten seconds
        // after that.
        Host.Run(10.1f);
        Assert.Equal(2, anim.GetInteger("State"));
        Host.Run(10);
        Assert.Equal(3, anim.GetInteger("State"));
        bar.CatCloser();
        Host.Run(0.6f);
        // CatCloser destroys the cat within 0.6 seconds. Unity's overloaded == makes a destroyed
        // object compare equal to null.
        Assert.True(cat == null);
    }

    /// <summary>
    /// The larger offset from the cat picks the direction code. (50, 10) is mostly right, giving 4,
    /// and (-50, 0) is left, giving 3. (10, 50) is up, giving 1, and (0, -50) is down, giving 2.
    /// </summary>
    [Theory]
    [InlineData(-50, 0, 3)]
    [InlineData(50, 10, 4)]
    [InlineData(10, 50, 1)]
    [InlineData(0, -50, 2)]
    public void AChasingCatWalksTowardTheMouseAndStopsOnIt(float x, float y, int direction)
    {
        Cat_Logic cat = Cat();
        Input.mousePosition = new Vector3(x, y, 0);
        cat.ToggleChaseState();
        Host.Step();
        Assert.Equal(direction, cat.GetComponent<Animator>().GetInteger("Direction"));
        Host.Run(2);
        // Within 2 seconds the cat comes within one unit of the mouse position.
        Assert.InRange((cat.transform.position - Input.mousePosition).magnitude, 0, 1);
        Vector3 still = cat.transform.position;
        Host.Step();
        // Once it arrives, the cat stays still and its Direction returns to 0.
        Assert.Equal(still, cat.transform.position);
        Assert.Equal(0, cat.GetComponent<Animator>().GetInteger("Direction"));
    }
}
