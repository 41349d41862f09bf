/*
 * Drives the in-game terminal through its input field. Each test types lines with Type, which
 * refocuses the window, sets the field text, presses Return, steps the host once and returns the
 * newest output line. The constructor takes the terminal of the focused window from DesktopScene
 * and subscribes to Terminal_Logic.TerminalFlag, so tests can check which app name the terminal
 * raised last. Tests set static state such as ReminderHolder.DayNumber and
 * ReminderHolder.FlagDatabase to switch the terminal's answers: from day 4 on for unknown
 * commands, and on day 9 for the locked user.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TerminalTests : SceneTest
{
    readonly Terminal_Logic Terminal;
    string Flag;

    public TerminalTests()
    {
        Terminal = DesktopScene.Terminal(DesktopScene.WindowInFocus);
        // The handler goes on a static event and is never removed, so Flag only keeps the last app
        // name raised.
        Terminal_Logic.TerminalFlag += app => Flag = app;
        // One step lets the terminal's scene objects run their startup before any input arrives.
        Host.Step();
    }

    /// <summary>
    /// Window walks exactly four parents up from the terminal to reach its WindowMovement, so the
    /// built scene must keep that nesting.
    /// </summary>
    WindowMovement Window { get { return Terminal.transform.parent.parent.parent.parent.GetComponent<WindowMovement>(); } }

    /// <summary>Types a line and enters it, clicking the terminal back into focus first, as a player would.</summary>
    string Type(string line)
    {
        if (!Window.isInFocus)
        {
            // A click whose raycast hits the input field brings the window back into focus.
            // Without it, a terminal left unfocused by a launched app would not receive the Return
            // press.
            Window.OnPointerClick(new PointerEventData { pointerPressRaycast = new RaycastResult { gameObject = Terminal.InputFieldObj } });
        }
        Terminal.InputFieldObj.GetComponent<InputField>().text = line;
        Input.PressKey(KeyCode.Return);
        Host.Step();
        // The terminal's last child holds the newest output line, so each call returns only the
        // text that its own input produced.
        return Terminal.transform.GetChild(Terminal.transform.childCount - 1).GetComponent<Text>().text;
    }

    [Fact]
    public void LsListsTheUsersAndAnUnknownWordIsAnInvalidDirectory()
    {
        Assert.Equal(">ls   /Alex   /John[LOCKED]", Type("ls"));
        Assert.Equal("ERROR: INVALID DIRECTORY. APPLICATION NOT FOUND IN THIS USER'S DIRECTORY.", Type("foo"));
    }

    [Fact]
    public void FromDayFourAnUnknownWordIsAnInvalidCommand()
    {
        ReminderHolder.DayNumber = 4;
        Assert.StartsWith("ERROR: INVALID COMMAND.", Type("foo"));
    }

    [Fact]
    public void AnAppCodeWithItsPrefixOpensTheAppTitledByItsName()
    {
        Assert.Equal("Executing application Gem_Writer", Type("~./Applications/Gem_Writer.play"));
        Assert.Equal("Terminal_Gem", Flag);
        // After 0.6 seconds the app's window exists under the focus holder, and the terminal's own
        // window has moved back under WindowHolder.
        Host.Run(0.6f);
        GameObject window = GameObject.Find("Gem_Writer(Clone)");
        Assert.Equal("Gem Writer", window.transform.Find("WindowTitle").GetComponent<Text>().text);
        Assert.Equal(DesktopScene.WindowInFocus.transform, window.transform.parent);
        Assert.Equal(DesktopScene.WindowHolder.transform, Window.transform.parent);
        Host.Run(2);
        Assert.Equal("Executing application Doll_Atelier", Type("./Alex/Applications/Doll_Atelier.play"));
        // Launching the terminal from inside itself adds no output line, which the unchanged child
        // count shows.
        int lines = Terminal.transform.childCount;
        Type("/Applications/Terminal.play");
        Assert.Equal(lines, Terminal.transform.childCount);
    }

    [Fact]
    public void InGrayModeAnAppIsLocked()
    {
        Terminal.GrayMode = true;
        Assert.Equal("ERROR: THIS APPLICATION IS LOCKED.", Type("~./Applications/Gem_Writer.play"));
        Assert.Null(GameObject.Find("Gem_Writer(Clone)"));
        Assert.Equal(">ls   /Alex   /John", Type("ls"));
    }

    [Fact]
    public void SuTakesTheCaseSensitivePasswordOnlyOnTheGrayDay()
    {
        string home = Environment.GetEnvironmentVariable("HOME");
        // HOME points at SaveFolder so the password file is written to SaveFolder/Desktop, where
        // the test reads it. The finally block restores HOME even if an assertion fails.
        Directory.CreateDirectory(Path.Combine(SaveFolder, "Desktop"));
        Environment.SetEnvironmentVariable("HOME", SaveFolder);
        try
        {
            // Before day 9, su is refused outright, whatever the name's case.
            Assert.Equal("ERROR: CANNOT CHANGE USER PRIVILEGES ON NON-ADMIN ACCOUNT", Type("su ALEX"));
            ReminderHolder.DayNumber = 9;
            Assert.Equal(">su alex   PASSWORD INCORRECT. NOTE: PASSWORD IS CASE-SENSITIVE.", Type("su alex"));
            Assert.Equal(">su ALEX   PASSWORD CORRECT. USER PASSWORD FILE IS NOW ON Y O U R DESKTOP.", Type("su ALEX"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", home);
        }
        Assert.True(ReminderHolder.FlagDatabase.ContainsKey("Admin"));
        Assert.Equal("becauseiloveyou", File.ReadAllText(Path.Combine(SaveFolder, "Desktop", "John's Password.txt")));
        // Listing /Desktop after the admin flag is set gives a fixed reply instead of a directory
        // listing.
        Assert.Equal(">No. It is not on your desktop. It is on YOURS.", Type("ls /Desktop"));
    }

    [Fact]
    public void ACheatCodeTypedTwiceTogglesItsFlag()
    {
        Assert.Equal(">./ProtoGirl.play    This ought to speed things up!", Type("./ProtoGirl.play"));
        Assert.True(ReminderHolder.FlagDatabase.ContainsKey("ProtoGirl"));
        Assert.Equal(">./ProtoGirl.play    Whoa, too fast! Let's slow down!", Type("./ProtoGirl.play"));
        Assert.False(ReminderHolder.FlagDatabase.ContainsKey("ProtoGirl"));
        Type("./CutiePatootie.play");
        Type("./BigHead.play");
        Type("./Track44.play");
        Assert.Equal(new[] { "CutiePatootie", "BigHead", "Track44" }, ReminderHolder.FlagDatabase.Keys);
    }

    [Fact]
    public void HelpRaisesTheTerminalFlagAndUpArrowRecallsTheLastLine()
    {
        Assert.StartsWith(">help", Type("help"));
        Assert.Equal("Terminal", Flag);
        // Up arrow fills the input field with the last line entered.
        Input.PressKey(KeyCode.UpArrow);
        Host.Step();
        Assert.Equal("help", Terminal.InputFieldObj.GetComponent<InputField>().text);
    }

    [Fact]
    public void JohnsFoldersOpenOnlyOnTheGrayDay()
    {
        Assert.StartsWith("ERROR: LOCKED DIRECTORY.", Type("ls /John/Documents"));
        ReminderHolder.DayNumber = 9;
        Assert.Equal(">ls /John   /Applications   /Documents", Type("ls /John"));
        Assert.Equal(">ls /John/Documents/work   proposal.txt", Type("ls /John/Documents/work"));
        Assert.Equal("Launching text file in Gem Writer...", Type("./John/Documents/other/REMINDER.txt"));
        Host.Step();
        Assert.NotNull(GameObject.Find("REMINDER(Clone)"));
        Host.Run(2);
        Assert.Equal("Opening M.Net Chat session for John...", Type("./John/Applications/M.Net_Chat_Session.play"));
        Host.Step();
        Assert.NotNull(GameObject.Find("M.Net_Chat(Clone)"));
    }
}
