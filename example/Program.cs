using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for one desktop scene with a terminal: each line read from standard input is
/// typed into the terminal's input field and entered with Return, and each line that the terminal
/// adds is printed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        DesktopScene.Build();
        Terminal_Logic terminal = DesktopScene.Terminal(DesktopScene.WindowInFocus);
        // In the game the chat panels listen to the terminal; this scene has no chat, so nobody answers.
        Terminal_Logic.TerminalFlag += app => { };
        Host.Step();
        HashSet<GameObject> shown = new HashSet<GameObject>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            terminal.InputFieldObj.GetComponent<InputField>().text = line;
            Input.PressKey(KeyCode.Return);
            Host.Step();
            foreach (Transform added in terminal.transform)
            {
                if (shown.Add(added.gameObject))
                {
                    Console.WriteLine(added.GetComponent<Text>().text);
                }
            }
        }
    }
}
