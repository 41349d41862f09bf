/*
 * Drives the desktop apps through a built scene. Each test assembles a window with DesktopScene
 * helpers, fills the script's fields as its prefab would, steps frames with Host, and checks the
 * page shown, the raised app event, the saved file or the flag database. Page swaps are always
 * followed by a Step, because the stub's Destroy only takes effect at the end of a frame; until
 * then the old page is still a child of Window_Main.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AppTests : SceneTest
{
    /// <summary>
    /// Set by the handlers the tests add to the static app events, so it holds the last app name
    /// reported; it stays null until one fires.
    /// </summary>
    string Flag;

    /// <summary>
    /// Pages carry the Webpage tag, the same tag BrowserLogicSwapsItsPage gives its starting child,
    /// which must be gone after a load.
    /// </summary>
    static GameObject Page(string name)
    {
        GameObject page = DesktopScene.Prefab(name, typeof(ScrollRect));
        page.tag = "Webpage";
        return page;
    }

    /// <summary>
    /// The AudioSource is what the error cases check through isPlaying. The Home child under
    /// Window_Main is the first page shown.
    /// </summary>
    GameObject Browser()
    {
        GameObject window = DesktopScene.Window(DesktopScene.WindowInFocus, "Browser", WindowTypes.Web_Browser);
        window.AddComponent<AudioSource>();
        window.AddComponent<Panel_Logic>().FuckYouItsInfo = Page("Info");
        DesktopScene.Tagged(DesktopScene.Child(window.transform.Find("Window_Main").gameObject, "Home", typeof(ScrollRect)), "Webpage");
        Panel_Logic.BrowserFlag += app => Flag = app;
        return window;
    }

    static string Shown(GameObject browser)
    {
        // Single throws unless Window_Main holds exactly one child, so a swap counts as done only
        // after the frame that removes the old page.
        return browser.transform.Find("Window_Main").Cast<Transform>().Single().name;
    }

    [Fact]
    public void ALinkLoadsTheDaysPageAndTheHistoryGoesBack()
    {
        GameObject browser = Browser();
        IconLauncher link = DesktopScene.Child(browser, "Link").AddComponent<IconLauncher>();
        link.ButtonType = Button_Type.Link;
        link.WindowToLaunch = Page("Day1Page");
        link.WindowsForDays = new[] { Page("Day2Page") };
        Host.Step();
        // On day 1 the link opens WindowToLaunch.
        ReminderHolder.DayNumber = 1;
        link.LaunchWindow();
        Host.Step();
        Assert.Equal("Day1Page(Clone)", Shown(browser));
        // On day 2 it opens the first WindowsForDays entry, so the history is now Day1Page, then
        // Day2Page.
        ReminderHolder.DayNumber = 2;
        link.LaunchWindow();
        Host.Step();
        Assert.Equal("Day2Page(Clone)", Shown(browser));
        // No page lies ahead of Day2Page, so ForwardPage only plays the sound, and the page stays
        // as it was.
        link.ForwardPage();
        Assert.True(browser.GetComponent<AudioSource>().isPlaying);
        link.BackPage();
        Host.Step();
        Assert.Equal("Day1Page(Clone)", Shown(browser));
        link.ForwardPage();
        Host.Step();
        Assert.Equal("Day2Page(Clone)", Shown(browser));
        // A null entry for the current day falls back to WindowToLaunch, which gives Day1Page
        // again.
        link.WindowsForDays = new GameObject[] { null };
        link.LaunchWindow();
        Host.Step();
        Assert.Equal("Day1Page(Clone)", Shown(browser));
        // Loading null shows the info page that Browser set on Panel_Logic.
        browser.GetComponent<Panel_Logic>().LoadNewPage(null);
        Host.Step();
        Assert.Equal("Info(Clone)", Shown(browser));
        link.BrowserEventSend();
        Assert.Equal("Browser", Flag);
    }

    [Fact]
    public void BackWithNoHistoryPlaysTheErrorSound()
    {
        // With only Home in the history, BackPage plays the error sound and leaves Home shown.
        GameObject browser = Browser();
        Host.Step();
        browser.GetComponent<Panel_Logic>().BackPage();
        Assert.True(browser.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Home", Shown(browser));
    }

    [Fact]
    public void TheBarSwitchesToTheHomepagesAndOnDayFourToTheAlternate()
    {
        GameObject browser = Browser();
        Host.Step();
        // The sender sits in the system bar's current menu, and the homepages it switches to
        // appear in the browser built above.
        GameObject menu = DesktopScene.Child(DesktopScene.SystemBar.GetComponent<MenuManager>().CurrentMenu, "Go");
        ChatEventSender sender = DesktopScene.Child(menu, "Sites").AddComponent<ChatEventSender>();
        sender.PGFans_Homepage = Page("PGFans");
        sender.GameHelpers_Homepage = Page("GameHelpers");
        sender.GameHelpers_Alt = Page("GameHelpersAlt");
        sender.SwitchToPGFans();
        Host.Step();
        Assert.Equal("PGFans(Clone)", Shown(browser));
        sender.SwitchToGamehelpers();
        Host.Step();
        Assert.Equal("GameHelpers(Clone)", Shown(browser));
        // On day 4, SwitchToGamehelpers opens GameHelpers_Alt instead of GameHelpers_Homepage.
        ReminderHolder.DayNumber = 4;
        sender.SwitchToGamehelpers();
        Host.Step();
        Assert.Equal("GameHelpersAlt(Clone)", Shown(browser));
    }

    [Fact]
    public void BrowserLogicSwapsItsPage()
    {
        // The child tagged Webpage is the page each load replaces, so after two loads only
        // Second(Clone) may remain.
        GameObject browser = DesktopScene.Child(DesktopScene.Canvas, "Old_Browser");
        DesktopScene.Tagged(DesktopScene.Child(browser, "Start"), "Webpage");
        Browser_Logic logic = browser.AddComponent<Browser_Logic>();
        Host.Step();
        logic.LoadNewPage(Page("First"));
        Host.Step();
        logic.LoadNewPage(Page("Second"));
        Host.Step();
        Assert.Null(GameObject.Find("Start"));
        Assert.Null(GameObject.Find("First(Clone)"));
        Assert.NotNull(GameObject.Find("Second(Clone)"));
    }

    static Calendar_Logic Calendar(GameObject window)
    {
        // The reminder's children keep the order Bell, Hour, Day, Note, because the tests read
        // Hour, Day and Note as children 1 to 3. New reminders become children of the list holding
        // Calendar_Logic.
        GameObject reminder = DesktopScene.Prefab("Reminder");
        DesktopScene.Child(reminder, "Bell");
        DesktopScene.Child(reminder, "Hour", typeof(Dropdown));
        DesktopScene.Child(reminder, "Day", typeof(Dropdown));
        DesktopScene.Child(reminder, "Note", typeof(InputField));
        GameObject list = DesktopScene.Child(DesktopScene.Child(DesktopScene.Child(window.transform.Find("Window_Main").gameObject, "Scroll"), "View"), "List");
        Calendar_Logic calendar = list.AddComponent<Calendar_Logic>();
        calendar.CalPref = reminder;
        return calendar;
    }

    [Fact]
    public void RemindersAreSavedAndFilledBackFromTheirFile()
    {
        GameObject window = DesktopScene.Window(DesktopScene.WindowInFocus, "Reminders", WindowTypes.Reminder);
        Calendar_Logic calendar = Calendar(window);
        Calendar_Logic.CalendarFlag += app => Flag = app;
        Host.Step();
        calendar.AddNewReminder();
        calendar.AddNewReminder();
        calendar.AddNewReminder();
        Assert.Equal("Calendar", Flag);
        Transform first = calendar.transform.GetChild(0), second = calendar.transform.GetChild(1);
        first.GetChild(1).GetComponent<Dropdown>().value = 1;
        first.GetChild(2).GetComponent<Dropdown>().value = 4;
        first.GetChild(3).GetComponent<InputField>().text = "Call Ann, at 9:30";
        second.GetChild(2).GetComponent<Dropdown>().value = 2;
        calendar.transform.GetChild(2).GetChild(3).GetComponent<InputField>().text = "Milk, eggs,";
        // Each reminder is saved as hour:day:note, and the reminders are joined by commas, giving
        // 1:4, then 0:2 with an empty note, then 0:0. The notes themselves hold commas and a
        // colon, yet the reload must give all three back unchanged. The window must be closed
        // within 0.6 seconds.
        calendar.AddAllRemindersToList();
        Host.Run(0.6f);
        Assert.True(window == null);
        using (BinaryReader saved = new BinaryReader(File.OpenRead(SaveFolder + "/SaveGame/Reminders")))
        {
            Assert.Equal("1:4:Call Ann, at 9:30,0:2:,0:0:Milk, eggs,", saved.ReadString());
        }
        Calendar_Logic again = Calendar(DesktopScene.Window(DesktopScene.WindowInFocus, "Reminders", WindowTypes.Reminder));
        Host.Step();
        Assert.Equal(new[] { "1:4:Call Ann, at 9:30", "0:2:", "0:0:Milk, eggs," }, again.transform.Cast<Transform>().Select(r => r.GetChild(1).GetComponent<Dropdown>().value + ":" + r.GetChild(2).GetComponent<Dropdown>().value + ":" + r.GetChild(3).GetComponent<InputField>().text));
    }

    static GameObject GemWriter(GameObject parent, string name)
    {
        // Fills the Gem_Writer fields with the counter, the story input, the text rect and the
        // scrollbar. Story is set as the base file name.
        GameObject window = DesktopScene.Window(parent, name, WindowTypes.Gem_Writer);
        Gem_Writer_Logic writer = window.AddComponent<Gem_Writer_Logic>();
        writer.WordCountObj = DesktopScene.Child(window, "Count", typeof(TMP_Text)).GetComponent<TMP_Text>();
        writer.TMP_obj = DesktopScene.Child(window, "Story", typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        writer.TextObj = DesktopScene.Child(window, "Text").GetComponent<RectTransform>();
        writer.ScrollBarObj = DesktopScene.Child(window, "Scrollbar", typeof(Scrollbar)).GetComponent<Scrollbar>();
        writer.NewFileName = "Story";
        window.GetComponent<WindowMovement_Helper>().ChildReference = writer.TMP_obj.gameObject;
        return window;
    }

    [Fact]
    public void TheGemWriterCountsWordsAndSavesItsFileWithAnIcon()
    {
        Gem_Writer_Logic writer = GemWriter(DesktopScene.WindowInFocus, "Gem").GetComponent<Gem_Writer_Logic>();
        writer.IconPrefab = DesktopScene.Prefab("DocIcon", typeof(IconLauncher));
        DesktopScene.Child(writer.IconPrefab, "Label", typeof(Text));
        writer.IconPrefab.GetComponent<IconLauncher>().WindowToLaunch = GemWriter(null, "Gem_Window");
        Host.Step();
        // The double space and the newline add no words, so the count is Words: 4, refreshed after
        // a space key press and a frame.
        writer.TMP_obj.text = "Once upon  a\ntime";
        Input.PressKey(KeyCode.Space);
        Host.Step();
        Assert.Equal("Words: 4", writer.WordCountObj.text);
        // Story0.txt already exists, so the first save writes Story1.txt. The second save rewrites
        // that same file, and no Story2.txt appears.
        File.WriteAllText(SaveFolder + "/Story0.txt", "Kept");
        writer.SaveFile();
        Assert.Equal("Once upon  a\ntime", File.ReadAllText(SaveFolder + "/Story1.txt"));
        writer.TMP_obj.text = "The end";
        writer.SaveFile();
        Assert.Equal(new[] { "Kept", "The end" }, new[] { "Story0", "Story1" }.Select(f => File.ReadAllText(SaveFolder + "/" + f + ".txt")));
        Assert.False(File.Exists(SaveFolder + "/Story2.txt"));
        // Both saves together leave one desktop icon and one DesktopFiles entry.
        Assert.Equal(1, DesktopScene.Icons.transform.childCount);
        Assert.Single(ReminderHolder.DesktopFiles);
        IconLauncher icon = DesktopScene.Icons.transform.GetChild(0).GetComponent<IconLauncher>();
        Host.Step();
        // Two clicks in a row must open the icon's window, showing the last saved text.
        icon.OnLauncherClick();
        icon.OnLauncherClick();
        Host.Step();
        Assert.Equal("The end", GameObject.Find("Gem_Window(Clone)").GetComponent<Gem_Writer_Logic>().TMP_obj.text);
    }

    [Theory]
    [InlineData(1500, "Fanfic_Max")]
    [InlineData(1300, "Fanfic_Med")]
    [InlineData(3, "Fanfic_Min")]
    public void SharingAStoryRaisesTheGemFlagAndRatesItsLength(int words, string rating)
    {
        Gem_Writer_Logic writer = GemWriter(DesktopScene.WindowInFocus, "Gem").GetComponent<Gem_Writer_Logic>();
        Gem_Writer_Logic.GemFlag += app => Flag = app;
        Host.Step();
        // The rows pin the ratings: 1500 words give Fanfic_Max, 1300 give Fanfic_Med and 3 give
        // Fanfic_Min. Sharing twice must still leave exactly one key in FlagDatabase.
        writer.TMP_obj.text = string.Join(" ", Enumerable.Repeat("word", words));
        writer.ShareFile();
        writer.ShareFile();
        Assert.Equal("Gem_Writer", Flag);
        Assert.Equal(writer.TMP_obj.text, ReminderHolder.FanficTxt);
        Assert.Equal(new[] { rating }, ReminderHolder.FlagDatabase.Keys);
    }

    [Fact]
    public void TheMailSwitchesBetweenInboxAndOutbox()
    {
        GameObject mail = DesktopScene.Window(DesktopScene.WindowInFocus, "Mail", WindowTypes.Love_Letter);
        Email_Helper email = mail.AddComponent<Email_Helper>();
        email.InboxObj = DesktopScene.Child(mail, "Inbox", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        email.OutboxObj = DesktopScene.Child(mail, "Outbox", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        email.InboxButton = DesktopScene.Child(mail, "InboxButton").GetComponent<RectTransform>();
        email.OutboxButton = DesktopScene.Child(mail, "OutboxButton").GetComponent<RectTransform>();
        // The outbox button is moved one unit down so the dot's two expected positions differ.
        email.OutboxButton.localPosition = new Vector3(0, -1, 0);
        email.RedDot = DesktopScene.Child(mail, "Dot");
        // This call comes before the handler is added, so only the later call can set Flag.
        email.EmailFlagSender();
        Email_Helper.EmailFlag += app => Flag = app;
        email.SwitchToOutbox();
        Assert.Equal(0, email.InboxObj.alpha);
        Assert.Equal(1, email.OutboxObj.alpha);
        // The red dot sits 0.08 units below the world position of the active tab's button.
        Assert.Equal(email.OutboxButton.position - new Vector3(0, 0.08f, 0), email.RedDot.transform.position);
        email.SwitchToInbox();
        Assert.Equal(1, email.InboxObj.alpha);
        Assert.False(email.OutboxObj.interactable);
        Assert.Equal(email.InboxButton.position - new Vector3(0, 0.08f, 0), email.RedDot.transform.position);
        email.EmailFlagSender();
        Assert.Equal("Email", Flag);
    }
}
