using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VIDE_Data;
using Xunit;

public class ChatTests : SceneTest
{
    static readonly Sender_ID[] Contacts = { Sender_ID.LAURA, Sender_ID.JENNI, Sender_ID.SAMUEL, Sender_ID.ANDY, Sender_ID.JOHN, Sender_ID.PIXELLE };
    static readonly string[] Names = { "Laura", "Jenni", "Samuel", "Andy", "John", "Pixelle" };
    string Flag;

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
            chat.ResponseButtonArray = Enumerable.Range(0, 3).Select(b => DesktopScene.Child(panel, "Choice" + b)).ToArray();
            foreach (GameObject button in chat.ResponseButtonArray)
            {
                DesktopScene.Child(button, "Label", typeof(Text));
                button.SetActive(false);
            }
            return chat;
        }).ToArray();
        foreach (DialogueSystemLogic_Simple chat in panels)
        {
            chat.AllOtherPanels = panels.Select(p => p.gameObject).ToArray();
        }
        manager.AddComponent<ChatPanelManager>();
        return window;
    }

    static DialogueSystemLogic_Simple Panel(string name) { return GameObject.Find(name + "Panel").GetComponent<DialogueSystemLogic_Simple>(); }

    static string[] Said(string name)
    {
        return Panel(name).ChildPanel.transform.Cast<Transform>().Select(b => b.GetComponent<MessageHelper>().TextAnchor.text).ToArray();
    }

    GameObject OpenChat(string dialogue = "Chat")
    {
        GameObject window = Object.Instantiate(ChatWindow(dialogue), DesktopScene.WindowInFocus.transform);
        Doll_Logic.DollFlag += app => Flag = app;
        return window;
    }

    [Fact]
    public void TheContactsTalkAfterTheirDelaysAndTheChosenReplyGoesOn()
    {
        OpenChat();
        RunUntil(() => Said("Samuel").Length == 1);
        Host.Run(0.9f);
        Assert.Equal(new[] { "Hey, are you there?" }, Said("Samuel"));
        Host.Run(0.2f);
        Assert.Equal(new[] { "Hey, are you there?", "I found a new song." }, Said("Samuel"));
        Assert.Equal("Samuel", Panel("Samuel").ChildPanel.transform.GetChild(0).Find("Name").GetComponent<Text>().text);
        Assert.Equal(new[] { "Send it!", "Not now." }, Panel("Samuel").ResponseButtonArray.Where(b => b.activeSelf).Select(b => b.GetComponentInChildren<Text>().text));
        Panel("Samuel").ChoiceButton2();
        Assert.Equal("Not now.", Said("Samuel").Last());
        Assert.False(Panel("Samuel").ResponseButtonArray[0].activeSelf);
        Host.Run(2.1f);
        Assert.Equal("Okay, later then.", Said("Samuel").Last());
        Host.Run(5);
        Assert.Equal(2, Said("Jenni").Length);
        Assert.Equal("2", Panel("Jenni").NotificationBubble.GetComponentInChildren<Text>().text);
        Assert.False(Panel("Samuel").NotificationBubble.activeSelf);
    }

    [Fact]
    public void NodesAddFlagsSetMediaWaitForAnAppAndBranch()
    {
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
        IconLauncher[] media = Panel("Samuel").ChildPanel.transform.Cast<Transform>().Select(b => b.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>()).ToArray();
        Assert.Equal(furry, media[0].WindowToLaunch);
        Assert.Equal(3, ReminderHolder.FlagDatabase["SawLink"]);
        Assert.Equal(DesktopScene.MainCamera.GetComponent<ReminderHolder>().DollImg, media[1].ImageFileToLaunch);
        Assert.Equal("Once upon a time", media[2].TextStringToLaunch);
        Assert.Equal(3, media.Length);
        Panel("Samuel").AppListenToggle("Email");
        calendar.CalendarFlagSender();
        Assert.Equal(3, Said("Samuel").Length);
        mail.EmailFlagSender();
        Assert.Equal("Show me your doll", Said("Samuel").Last());
        Host.Run(4);
        Assert.Equal(new[] { "Cute!", "Branching", "Branched" }, Said("Samuel").Skip(4));
    }

    [Fact]
    public void ProtoGirlShortensEveryDelayToOneSecond()
    {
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
        Host.Run(1.1f);
        Assert.Equal("Jenni_StandIn(Clone)", Panel("Andy").ChildPanel.transform.GetChild(3).name);
    }

    [Fact]
    public void AContactButtonShowsThatContactOnlyOutsideTheGrayDay()
    {
        OpenChat();
        Host.Step();
        ChatEventSender contacts = DesktopScene.Child(null, "Contacts").AddComponent<ChatEventSender>();
        contacts.JenniActivate();
        Assert.Equal(new float[] { 0, 1, 0, 0, 0, 0 }, Names.Select(n => Panel(n).GetComponent<CanvasGroup>().alpha));
        contacts.AndyActivate();
        Assert.Equal(new float[] { 0, 0, 0, 1, 0, 0 }, Names.Select(n => Panel(n).GetComponent<CanvasGroup>().alpha));
        Assert.True(Panel("Andy").PanelInFocus);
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
        branches.BranchManager(null, dialogue, new[] { 0, 2, 3 });
        Assert.Equal(expected == 0 ? node : expected, dialogue.nodeData.nodeID);
    }
}
