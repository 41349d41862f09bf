using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TerminalTests : SceneTest
{
    readonly Terminal_Logic Terminal;

    public TerminalTests()
    {
        Terminal = DesktopScene.Terminal(DesktopScene.WindowInFocus);
        Host.Step();
    }

    string Type(string line)
    {
        Terminal.InputFieldObj.GetComponent<InputField>().text = line;
        Input.PressKey(KeyCode.Return);
        Host.Step();
        return Terminal.transform.childCount == 0 ? null : Terminal.transform.GetChild(Terminal.transform.childCount - 1).GetComponent<Text>().text;
    }

    [Fact]
    public void LsListsTheUsersAndAnUnknownWordIsAnInvalidDirectory()
    {
        Assert.Equal(">ls   /Alex   /John[LOCKED]", Type("ls"));
        Assert.Equal("ERROR: INVALID DIRECTORY. APPLICATION NOT FOUND IN THIS USER'S DIRECTORY.", Type("foo"));
    }
}
