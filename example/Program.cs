using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for one desktop scene with a terminal: each line read from standard input is
/// typed into the terminal's input field and entered with Return, a second apart, and each line that
/// the terminal adds is printed. When an app that the terminal opened has taken focus, the terminal's
/// window is clicked first, as a player would, on its input field rather than on its frame. With
/// --gray the terminal is in gray mode, as a gray scene's terminal is.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        DesktopScene.Build();
        Terminal_Logic terminal = DesktopScene.Terminal(DesktopScene.WindowInFocus);
        terminal.GrayMode = args.Contains("--gray");
        // In the game the chat panels listen to the terminal; this scene has no chat, so nobody answers.
        Terminal_Logic.TerminalFlag += app => { };
        Host.Step();
        WindowMovement window = terminal.transform.parent.parent.parent.parent.GetComponent<WindowMovement>();
        PointerEventData click = new PointerEventData { pointerPressRaycast = new RaycastResult { gameObject = terminal.InputFieldObj } };
        HashSet<GameObject> shown = new HashSet<GameObject>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!window.isInFocus)
            {
                window.OnPointerClick(click);
            }
            terminal.InputFieldObj.GetComponent<InputField>().text = line;
            Input.PressKey(KeyCode.Return);
            Host.Run(1);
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
