/*
 * Tests the chat system on a window built like its prefab. The window has six contact panels, each
 * running DialogueSystemLogic_Simple on one named dialogue, with message and reply bubble prefabs,
 * three reply buttons and a notification bubble. Each test opens a clone of that window and
 * advances time with Host.Run or RunUntil. It then reads a contact's conversation through Said,
 * which lists the text of every bubble under that panel's ChildPanel. Flags in
 * ReminderHolder.FlagDatabase, the day number and gray mode are set before opening, to steer
 * delays, branches, bubble looks and which panel a contact button shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VIDE_Data;
using Xunit;

public class ChatTests : SceneTest
{
    /// <summary>
    /// These are parallel arrays: entry x of Contacts is the ID of the contact named by entry x of
    /// Names. Each panel is named after its Names entry plus Panel.
    /// </summary>
    static readonly Sender_ID[] Contacts = { Sender_ID.LAURA, Sender_ID.JENNI, Sender_ID.SAMUEL, Sender_ID.ANDY, Sender_ID.JOHN, Sender_ID.PIXELLE };
    static readonly string[] Names = { "Laura", "Jenni", "Samuel", "Andy", "John", "Pixelle" };
    string Flag;

    /// <summary>
    /// The bubble's children keep the order Name, Bubble, Head, Avatar, Text, Media. The Andy test
    /// reads child 1 as the bubble image and child 2 as the head. The media button starts hidden.
    /// </summary>
    static GameObject Bubble(string name)
    {
        GameObject bubble = DesktopScene.Prefab(name);
        MessageHelper message = bubble.AddComponent<MessageHelper>();
        message.NameAnchor = DesktopScene.Child(bubble, "Name", typeof(Text)).GetComponent<Text>();
        message.BubbleAnchor = DesktopScene.Child(bubble, "Bubble", typeof(Image)).GetComponent<Image>();
        DesktopScene.Child(bubble, "Head");
        DesktopScene.Child(bubble, "Avatar", typeof(Image));
        message.TextAnchor = DesktopScene.Child(bubble, "Text", typeof(Text)).GetComponent<Text>();
        message.MediaButton = DesktopScene.Child(bubble, "Media", typeof(IconLauncher));
        message.MediaButton.SetActive(false);
        return bubble;
    }

    /// <summary>A chat window as its prefab is made: six contact panels, each with its dialogue.</summary>
    static GameObject ChatWindow(string dialogue)
    {
        GameObject window = DesktopScene.Window(null, "Chat_Window", WindowTypes.Chat);
        GameObject manager = DesktopScene.Child(window.transform.Find("Window_Main").gameObject, "Panels");
        GameObject message = Bubble("Message"), reply = Bubble("Reply");
        DialogueSystemLogic_Simple[] panels = Names.Select((name, x) =>
        {
            GameObject panel = DesktopScene.Child(manager, name + "Panel", typeof(CanvasGroup), typeof(BranchChecker), typeof(ExtraBubbleHolder));
            panel.AddComponent<FlagHolder>().HolderName = Contacts[x];
            // Assignment binds right to left, but operands are evaluated left to right. So
            // AddComponent runs first, GetComponent then finds that new IconReveal, and both
            // IconOrPanel and SenderOrClient are true only on the Pixelle panel.
            panel.AddComponent<IconReveal>().SenderOrClient = panel.GetComponent<IconReveal>().IconOrPanel = name == "Pixelle";
            panel.GetComponent<ExtraBubbleHolder>().Bubbles = new[] { "Laguna", "Jenni", "Samuel", "Andy", "Pixelle" }.Select(b => Bubble(b + "_StandIn")).ToArray();
            panel.AddComponent<AlternateLinkHolder>().AndyGlitch = new Material();
            DesktopScene.Child(panel, "Scroll", typeof(ScrollRect));
            DialogueSystemLogic_Simple chat = panel.AddComponent<DialogueSystemLogic_Simple>();
            chat.PanelID = Contacts[x];
            chat.MessagePrefab = message;
            chat.PlayerMessagePrefab = reply;
            chat.ChildPanel = DesktopScene.Child(panel, "Messages");
            VIDE_Assign assign = chat.ChildPanel.AddComponent<VIDE_Assign>();
            assign.assignedDialogue = dialogue;
            assign.alias = name;
            chat.ScrollBarObj = DesktopScene.Child(panel, "Scrollbar", typeof(Scrollbar));
            chat.NotificationBubble = DesktopScene.Child(panel, "Bubble", typeof(Image), typeof(NotificationFlasher));
            DesktopScene.Child(chat.NotificationBubble, "Count", typeof(Text));
            // Three reply buttons, each with a Label text, start hidden; the tests expect one to
            // be shown per option of a choice node.
            chat.ResponseButtonArray = Enumerable.Range(0, 3).Select(b => DesktopScene.Child(panel, "Choice" + b)).ToArray();
            foreach (GameObject button in chat.ResponseButtonArray)
            {
                DesktopScene.Child(button, "Label", typeof(Text));
                button.SetActive(false);
            }
            return chat;
        }).ToArray();
        // AllOtherPanels is set only after all six panels exist, since each array lists every
        // panel, the panel itself included.
        foreach (DialogueSystemLogic_Simple chat in panels)
        {
            chat.AllOtherPanels = panels.Select(p => p.gameObject).ToArray();
        }
        manager.AddComponent<ChatPanelManager>();
        return window;
    }

    static DialogueSystemLogic_Simple Panel(string name) { return GameObject.Find(name + "Panel").GetComponent<DialogueSystemLogic_Simple>(); }

    /// <summary>
    /// Texts come in the order the bubbles were added. An empty array means the contact has not
    /// spoken yet.
    /// </summary>
    static string[] Said(string name)
    {
        return Panel(name).ChildPanel.transform.Cast<Transform>().Select(b => b.GetComponent<MessageHelper>().TextAnchor.text).ToArray();
    }

    GameObject OpenChat(string dialogue = "Chat")
    {
        // Clones the built window under the focused window and reports DollFlag into Flag.
        GameObject window = Object.Instantiate(ChatWindow(dialogue), DesktopScene.WindowInFocus.transform);
        Doll_Logic.DollFlag += app => Flag = app;
        return window;
    }

    [Fact]
    public void TheContactsTalkAfterTheirDelaysAndTheChosenReplyGoesOn()
    {
        OpenChat();
        RunUntil(() => Said("Samuel").Length == 1);
        // Samuel's second line comes between 1.9 and 2.1 seconds after his first: after 1.9 s he
        // has one bubble, and after 0.2 s more he has two.
        Host.Run(1.9f);
        Assert.Equal(new[] { "Hey, are you there?" }, Said("Samuel"));
        Host.Run(0.2f);
        Assert.Equal(new[] { "Hey, are you there?", "I found a new song." }, Said("Samuel"));
        Assert.Equal("Samuel", Panel("Samuel").ChildPanel.transform.GetChild(0).Find("Name").GetComponent<Text>().text);
        // Only two of the three reply buttons are shown, one per option, each labelled with its
        // option's text.
        Assert.Equal(new[] { "Send it!", "Not now." }, Panel("Samuel").ResponseButtonArray.Where(b => b.activeSelf).Select(b => b.GetComponentInChildren<Text>().text));
        // Choosing the second option adds the player's bubble at once and hides the buttons;
        // Samuel answers about two seconds later.
        Panel("Samuel").ChoiceButton2();
        Assert.Equal("Not now.", Said("Samuel").Last());
        Assert.False(Panel("Samuel").ResponseButtonArray[0].activeSelf);
        Host.Run(2.1f);
        Assert.Equal("Okay, later then.", Said("Samuel").Last());
        Host.Run(5);
        // Five seconds on, Jenni has spoken twice and her notification shows 2, while Samuel's
        // notification is hidden.
        Assert.Equal(2, Said("Jenni").Length);
        Assert.Equal("2", Panel("Jenni").NotificationBubble.GetComponentInChildren<Text>().text);
        Assert.False(Panel("Samuel").NotificationBubble.activeSelf);
    }

    [Fact]
    public void NodesAddFlagsSetMediaWaitForAnAppAndBranch()
    {
        // The Rules dialogue's media are checked against these: the browser prefab registered
        // under its asset path, DollImg and FanficTxt. The Mail and Calendar objects raise the app
        // events the panel can wait for.
        GameObject furry = DesktopScene.Prefab("Browser_Window_Furry");
        Host.AddAsset("Window_Prefabs/Browser_Window_Furry", furry);
        Host.AddAsset("Window_Prefabs/GemWriter_Window", DesktopScene.Prefab("GemWriter_Window"));
        DesktopScene.MainCamera.GetComponent<ReminderHolder>().DollImg = new Sprite();
        ReminderHolder.FanficTxt = "Once upon a time";
        ReminderHolder.FlagDatabase.Add("DownloadMinori", 1);
        Email_Helper mail = DesktopScene.Child(null, "Mail").AddComponent<Email_Helper>();
        Calendar_Logic calendar = DesktopScene.Child(null, "Calendar").AddComponent<Calendar_Logic>();
        OpenChat("Rules");
        RunUntil(() => Said("Samuel").Length == 3);
        Host.Run(2);
        // Samuel's first three bubbles carry media. The first is a link to the registered browser
        // prefab, which also sets SawLink to 3; the second is the doll sprite and the third is the
        // fanfic text.
        IconLauncher[] media = Panel("Samuel").ChildPanel.transform.Cast<Transform>().Select(b => b.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>()).ToArray();
        Assert.Equal(furry, media[0].WindowToLaunch);
        Assert.Equal(3, ReminderHolder.FlagDatabase["SawLink"]);
        Assert.Equal(DesktopScene.MainCamera.GetComponent<ReminderHolder>().DollImg, media[1].ImageFileToLaunch);
        Assert.Equal("Once upon a time", media[2].TextStringToLaunch);
        Assert.Equal(3, media.Length);
        // Samuel now waits for the Email app: a Calendar event leaves him silent, and only the
        // Email event brings his next line.
        Panel("Samuel").AppListenToggle("Email");
        calendar.CalendarFlagSender();
        Assert.Equal(3, Said("Samuel").Length);
        mail.EmailFlagSender();
        Assert.Equal("Show me your doll", Said("Samuel").Last());
        Host.Run(4);
        // Skip(4) passes the three media bubbles and the doll request; within four seconds the
        // branch lines follow.
        Assert.Equal(new[] { "Cute!", "Branching", "Branched" }, Said("Samuel").Skip(4));
    }

    [Fact]
    public void ProtoGirlShortensEveryDelayToOneSecond()
    {
        // ProtoGirl makes Samuel's first delay one second: nothing appears 0.9 s after his
        // dialogue data exists, and his first line appears 0.2 s later.
        ReminderHolder.FlagDatabase.Add("ProtoGirl", 1);
        OpenChat();
        RunUntil(() => Panel("Samuel").MyData != null);
        Host.Run(0.9f);
        Assert.Empty(Said("Samuel"));
        Host.Run(0.2f);
        Assert.Equal("Hey, are you there?", Said("Samuel")[0]);
    }

    [Fact]
    public void AndysBubblesChangeGlitchAndStandInOnDayFour()
    {
        ReminderHolder.DayNumber = 4;
        ReminderHolder.FlagDatabase.Add("BigHead", 1);
        DesktopScene.MainCamera.GetComponent<AlternateLinkHolder>().AndyGlitch = new Material();
        OpenChat("Andy");
        RunUntil(() => Panel("Andy").ResponseButtonArray[0].activeSelf);
        Panel("Andy").ChoiceButton1();
        Host.Run(2.1f);
        Transform[] bubbles = Panel("Andy").ChildPanel.transform.Cast<Transform>().ToArray();
        Assert.Equal(new[] { "Pick one", "You?", "Really?" }, Said("Andy"));
        Assert.Equal(DesktopScene.MainCamera.GetComponent<AlternateLinkHolder>().AndyGlitch, bubbles[1].GetChild(1).GetComponent<Image>().material);
        Material glitch = bubbles[2].GetComponent<MessageHelper>().BubbleAnchor.material;
        Assert.Equal(Panel("Andy").GetComponent<AlternateLinkHolder>().AndyGlitch, glitch);
        Assert.Equal(1, glitch.GetFloat("_DispGlitchOn"));
        Assert.Equal(new Vector2(200, 200), bubbles[2].GetChild(2).GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(0, bubbles[2].GetChild(2).position.x);
        Host.Run(2.1f);
        Assert.Equal("Jenni_StandIn(Clone)", Panel("Andy").ChildPanel.transform.GetChild(3).name);
    }

    [Fact]
    public void AContactButtonShowsThatContactOnlyOutsideTheGrayDay()
    {
        OpenChat();
        Host.Step();
        ChatEventSender contacts = DesktopScene.Child(null, "Contacts").AddComponent<ChatEventSender>();
        // Each contact button shows only its own panel, at alpha 1 with all others at 0, and
        // Andy's button also gives his panel focus.
        contacts.JenniActivate();
        Assert.Equal(new float[] { 0, 1, 0, 0, 0, 0 }, Names.Select(n => Panel(n).GetComponent<CanvasGroup>().alpha));
        contacts.AndyActivate();
        Assert.Equal(new float[] { 0, 0, 0, 1, 0, 0 }, Names.Select(n => Panel(n).GetComponent<CanvasGroup>().alpha));
        Assert.True(Panel("Andy").PanelInFocus);
        // On day 9, and then in gray mode, the Laura and Samuel buttons must leave Andy's panel
        // shown. Pixelle's button works again once gray mode is off.
        ReminderHolder.DayNumber = 9;
        contacts.LauraActivate();
        ReminderHolder.DayNumber = 1;
        ReminderHolder.Graymode = true;
        contacts.SamuelActivate();
        Assert.Equal(1, Panel("Andy").GetComponent<CanvasGroup>().alpha);
        ReminderHolder.Graymode = false;
        contacts.PixelleActivate();
        Assert.Equal(new float[] { 0, 0, 0, 0, 0, 1 }, Names.Select(n => Panel(n).GetComponent<CanvasGroup>().alpha));
    }

    [Theory]
    [InlineData("Samuel", 130, "DownloadMinori", 0, 2)]
    [InlineData("Samuel", 130, "", 0, 0)]
    [InlineData("Samuel", 207, "DollSent", 1, 2)]
    [InlineData("Samuel", 207, "DollSent", 2, 3)]
    [InlineData("Samuel", 207, "DollSent", 0, 3)]
    [InlineData("Samuel", 141, "DollSent_Day3", 2, 2)]
    [InlineData("Samuel", 141, "DollSent_Day3", 1, 0)]
    [InlineData("Samuel", 66, "LagunaDay3End", 0, 2)]
    [InlineData("Andy", 54, "DownloadEggFriend", 0, 2)]
    [InlineData("Laguna", 206, "SamuelDay3Break", 0, 2)]
    [InlineData("Laguna", 206, "Pixelle,SamuelDay3Break", 0, 0)]
    [InlineData("Laguna", 206, "Pixelle,SamuelDay3Break,PixelleDay3End", 0, 2)]
    [InlineData("Laguna", 69, "EggRecord", 0, 2)]
    [InlineData("Jenni", 72, "Fanfic_Max,Fanfic_Med", 0, 2)]
    [InlineData("Jenni", 72, "Fanfic_Max", 0, 3)]
    [InlineData("prplsqrl", 28, "RP_Glitter", 0, 3)]
    [InlineData("prplsqrl", 28, "RP_Glitter,RP_Wing", 0, 2)]
    [InlineData("John", 8, "Track44", 0, 2)]
    [InlineData("Alex", 23, "Track44", 0, 2)]
    [InlineData("Alex", 24, "Track44", 0, 0)]
    public void ABranchNodeMovesTheDialogueByTagNodeAndFlags(string tag, int node, string flags, int judgement, int expected)
    {
        // RemoveEmptyEntries makes the empty flags row set no flag at all.
        foreach (string flag in flags.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
        {
            ReminderHolder.FlagDatabase.Add(flag, 1);
        }
        DesktopScene.MainCamera.GetComponent<ReminderHolder>().DollJudgement = judgement;
        BranchChecker branches = DesktopScene.Child(null, "Branches").AddComponent<BranchChecker>();
        VD2 dialogue = new VD2();
        VIDE_Assign chat = DesktopScene.Child(null, "Assign").AddComponent<VIDE_Assign>();
        chat.assignedDialogue = "Chat";
        dialogue.BeginDialogue(chat);
        dialogue.nodeData.tag = tag;
        dialogue.nodeData.nodeID = node;
        // The dialogue starts at the given tag and node, then BranchManager gets the array 0, 2,
        // 3. An expected value of 0 means the node must stay; any other value is the node it must
        // move to. For example, Samuel at node 207 with DollSent moves to 2 at judgement 1 and to
        // 3 at judgement 0 or 2.
        branches.BranchManager(null, dialogue, new[] { 0, 2, 3 });
        Assert.Equal(expected == 0 ? node : expected, dialogue.nodeData.nodeID);
    }

    [Fact]
    public void FlagTriggersMakeTheTargetsNextBubbleAndTheSaveKeepsEachContactsFlags()
    {
        OpenChat("Wait");
        Host.Run(0.3f);
        // A trigger sent from Laura's FlagHolder makes John's next bubble appear.
        Panel("Laura").GetComponent<FlagHolder>().TriggerNextBubble_John(0);
        Host.Run(0.3f);
        Assert.Equal(new[] { "Hi, I'm new here" }, Said("John"));
        RunUntil(() => Names.All(n => Panel(n).MyData != null));
        FlagHolder laura = Panel("Laura").GetComponent<FlagHolder>();
        laura.TriggerNextBubble_Jenni(0);
        Assert.Equal(new[] { "Hi, I'm new here" }, Said("Jenni"));
        // TriggerNextBubble_Laura(7) adds no bubble, and CheckForFlag(7) then moves Laura's
        // dialogue to node 1.
        laura.TriggerNextBubble_Laura(7);
        Assert.Single(Said("Laura"));
        laura.CheckForFlag(7);
        Assert.Equal(1, Panel("Laura").MyData.nodeData.nodeID);
        FlagHolder samuel = Panel("Samuel").GetComponent<FlagHolder>();
        // Samuel's local trigger 5 adds no bubble but records 5 in Laura's FlagDict; trigger 0
        // adds his first bubble.
        samuel.TriggerNextBubble_Local(5);
        Assert.Empty(Said("Samuel"));
        Assert.True(laura.FlagDict.ContainsKey(5));
        samuel.TriggerNextBubble_Local(0);
        Assert.Single(Said("Samuel"));
        // TurnOff quits after a frame. After NewRun, the reloaded FlagDatabase must hold the
        // contacts' flags as keys of the form name_number.
        DesktopScene.Child(null, "Power").AddComponent<IconLauncher>().TurnOff();
        Host.Step();
        Assert.True(Application.IsQuit);
        NewRun();
        Assert.Equal(new[] { "LAURA_5", "LAURA_7", "SAMUEL_0" }, ReminderHolder.FlagDatabase.Keys.OrderBy(k => k));
    }

    static IconReveal Reveal(GameObject where, bool sender)
    {
        where.SetActive(false);
        // The object stays inactive while the component is added and set. So SenderOrClient is
        // already set when the object is activated, which is when Unity runs Awake and OnEnable
        // for an inactive object's components.
        IconReveal reveal = where.AddComponent<IconReveal>();
        reveal.SenderOrClient = sender;
        where.SetActive(true);
        return reveal;
    }

    [Fact]
    public void PixelleIsRevealedOnDayOneAndHerWindowLaunchedAfter()
    {
        ReminderHolder.DayNumber = 1;
        OpenChat("Wait");
        GameObject icon = DesktopScene.Child(DesktopScene.Icons, "Pixelle_Icon", typeof(CanvasGroup));
        icon.GetComponent<CanvasGroup>().alpha = 0;
        Reveal(icon, true);
        GameObject link = DesktopScene.Child(DesktopScene.Canvas, "Secret_Link");
        link.AddComponent<IconLauncher>().WindowToLaunch = DesktopScene.Window(null, "Pixelle_Window", WindowTypes.Dialog);
        IconReveal client = Reveal(link, false);
        // On day 1, a reveal sent after six seconds fades the icon in, adds the Pixelle flag and
        // starts Pixelle's chat. On day 2 the same event launches the link's window.
        Host.Run(6);
        client.SendRevealEvent();
        Assert.Equal(1, icon.GetComponent<CanvasGroup>().alpha);
        Assert.True(ReminderHolder.FlagDatabase.ContainsKey("Pixelle"));
        Host.Run(1.1f);
        Assert.Equal(new[] { "Hi, I'm new here" }, Said("Pixelle"));
        Host.Run(3);
        Assert.Equal(2, Said("Pixelle").Length);
        ReminderHolder.DayNumber = 2;
        client.SendRevealEvent();
        Assert.NotNull(GameObject.Find("Pixelle_Window(Clone)"));
    }

    [Fact]
    public void TheGrayEntryGlitchesIntoGrayModeAndBack()
    {
        Transition Fader(GameObject root, GameObject camera)
        {
            // Builds the fade object for one scene root, with its icon, text and a Transition that
            // drives the text camera.
            GameObject fade = DesktopScene.Child(root, "Scene_Transition", typeof(CanvasGroup), typeof(Image));
            DesktopScene.Child(fade, "Icon");
            DesktopScene.Child(fade, "Scene_Transition_Text", typeof(Text));
            Transition transition = fade.AddComponent<Transition>();
            transition.timer = 60;
            transition.TextCamObj = camera;
            return transition;
        }
        // The presets are registered under the asset paths the scene switch loads from; the check
        // later expects LCD_Gray on the text camera.
        foreach (string preset in new[] { "LCD", "LCD_Gray" })
        {
            Host.AddAsset("CRT_Filters/" + preset, new Preset { name = preset });
        }
        GameObject textCamera = DesktopScene.Child(null, "Text_Camera", typeof(SimpleCRT));
        textCamera.AddComponent<GlitchCamera>().GlitchMaterial = new Material();
        GameObject scene = DesktopScene.Child(null, "Scenes");
        GameObject normal = DesktopScene.Child(scene, "NormalScene"), gray = DesktopScene.Child(scene, "GrayMode");
        GlitchHolder glitch = DesktopScene.MainCamera.GetComponent<GlitchHolder>();
        glitch.SceneTrans = Fader(normal, textCamera).gameObject;
        glitch.SceneTransGray = Fader(gray, textCamera).gameObject;
        gray.SetActive(false);
        OpenChat("Wait");
        // Enabling the gray entry sets the static GraymodeEntry and puts 1 on John's notification.
        // Opening John's panel then switches to the gray scene within 1.1 seconds.
        GameObject.Find("JohnPanel").AddComponent<Gray_Activator>().EnableGraymodeEntry();
        Assert.True(Gray_Activator.GraymodeEntry);
        Assert.Equal("1", Panel("John").NotificationBubble.GetComponentInChildren<Text>().text);
        Host.Step();
        DesktopScene.Child(null, "Contacts").AddComponent<ChatEventSender>().JohnActivate();
        Host.Run(1.1f);
        Assert.True(gray.activeSelf);
        Assert.False(normal.activeSelf);
        Assert.True(ReminderHolder.Graymode);
        Assert.Equal("LCD_Gray", textCamera.GetComponent<SimpleCRT>().curPreset.name);
        Assert.Equal(DesktopScene.MainCamera.GetComponent<AlternateLinkHolder>().AndyGlitch, glitch.GlitchMaterial);
        // GlitchFadeTransition goes back: the normal scene is on, both gray flags are off,
        // _WrapDispCoords is 1 and the audio object's second AudioSource is playing.
        glitch.GlitchFadeTransition();
        Host.Run(1.1f);
        Assert.True(normal.activeSelf);
        Assert.False(ReminderHolder.Graymode || Gray_Activator.GraymodeEntry);
        Assert.Equal(1, textCamera.GetComponent<GlitchCamera>().GlitchMaterial.GetFloat("_WrapDispCoords"));
        Assert.True(DesktopScene.Audio.GetComponents<AudioSource>()[1].isPlaying);
    }

    [Fact]
    public void TheGlitchCameraStartsCalmAndStepsUpAndDown()
    {
        GlitchCamera glitch = DesktopScene.Child(null, "Text_Camera").AddComponent<GlitchCamera>();
        Material material = glitch.GlitchMaterial = new Material();
        Host.Step();
        // Start sets these calm values. GlitchFadeUp raises them; they are compared after rounding
        // to four places, since float steps need not land exactly. GlitchFadeDown brings the
        // interval back to 0.1.
        Assert.Equal(new[] { 0.1f, 0.09f, 0.02f, 0 }, new[] { "_GlitchInterval", "_DispIntensity", "_ColorIntensity", "_DispGlitchOn" }.Select(material.GetFloat));
        glitch.GlitchFadeUp();
        Assert.Equal(new[] { 0.05f, 0.16f, 0.09f }, new[] { "_GlitchInterval", "_DispIntensity", "_ColorIntensity" }.Select(f => (float)System.Math.Round(material.GetFloat(f), 4)));
        Assert.True(glitch.StartIntenisfy);
        glitch.GlitchFadeDown();
        Assert.Equal(0.1f, material.GetFloat("_GlitchInterval"), 4);
        Assert.True(glitch.StopIntenisfy);
    }

    [Fact]
    public void TheDialogueUIShowsADialogueAndHidesAtItsEnd()
    {
        GameObject window = DesktopScene.Window(DesktopScene.WindowInFocus, "Talk", WindowTypes.Dialog);
        DialogueSystemLogic talk = DesktopScene.Child(window.transform.Find("Window_Main").gameObject, "Dialogue").AddComponent<DialogueSystemLogic>();
        talk.npcText = DesktopScene.Child(window, "NPC", typeof(Text)).GetComponent<Text>();
        talk.npcName = DesktopScene.Child(window, "Name", typeof(Text)).GetComponent<Text>();
        talk.uiContainer = DesktopScene.Child(window, "UI");
        talk.PlayerResposePanel = DesktopScene.Child(talk.uiContainer, "Options").transform;
        talk.OptionPrefab = DesktopScene.Prefab("Option", typeof(Text));
        talk.uiContainer.SetActive(false);
        VIDE_Assign chat = DesktopScene.Child(window, "Assign").AddComponent<VIDE_Assign>();
        chat.assignedDialogue = "Chat";
        Host.Step();
        // Begin shows the UI with the first node, and each CallNext walks on; the second node
        // carries a delay of 2.
        talk.Begin(chat);
        Assert.True(talk.uiContainer.activeSelf);
        Assert.Equal("Samuel: Hey, are you there?", talk.npcName.text + ": " + talk.npcText.text);
        talk.CallNext();
        Assert.Equal(2, talk.CurrentDelay);
        Assert.Equal("I found a new song.", talk.npcText.text);
        talk.CallNext();
        Text[] options = talk.PlayerResposePanel.Cast<Transform>().Select(o => o.GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "Send it!", "Not now." }, options.Select(o => o.text));
        // The options are children of PlayerResposePanel. The S key moves the highlight from the
        // first option, turning it black, to the second, turning it blue.
        Input.PressKey(KeyCode.S);
        Host.Step();
        Assert.Equal(new[] { Color.black, Color.blue }, options.Select(o => o.color));
        talk.CallNext();
        Assert.Equal("Okay, later then.", talk.npcText.text);
        // A frame after the reply the option children are gone, and the last CallNext hides the UI
        // and ends the dialogue.
        Host.Step();
        Assert.Equal(0, talk.PlayerResposePanel.childCount);
        talk.CallNext();
        Assert.False(talk.uiContainer.activeSelf);
        Assert.False(VD.isActive);
    }
}
