using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the scene's part for one desktop: builds the objects that the scripts look up by name and
/// tag, as the scene holds them, and windows built as the window prefabs are.
/// </summary>
public static class DesktopScene
{
    public static GameObject Canvas, WindowHolder, WindowInFocus, SystemBar, Icons, Wallpaper, Audio, SoundEffects, MainCamera;

    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name);
        if (parent != null)
        {
            child.transform.SetParent(parent.transform, false);
        }
        foreach (Type component in components)
        {
            child.AddComponent(component);
        }
        return child;
    }

    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = Host.MakePrefab(name);
        foreach (Type component in components)
        {
            prefab.AddComponent(component);
        }
        return prefab;
    }

    public static GameObject Tagged(GameObject o, string tag)
    {
        o.tag = tag;
        return o;
    }

    public static void Build()
    {
        Canvas = Tagged(Child(null, "Canvas"), "Canvas");
        WindowHolder = Child(Canvas, "Window_Holder");
        WindowInFocus = Tagged(Child(Canvas, "Window_In_Focus"), "FocusWindow");
        Icons = Tagged(Child(Canvas, "Desktop_Icons"), "DesktopIconPanel");
        Wallpaper = Tagged(Child(Canvas, "Wallpaper", typeof(Image), typeof(CanvasGroup)), "Background");
        Wallpaper.AddComponent<Background_Reset>().FadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        Child(null, "EventSystem", typeof(EventSystem));
        MainCamera = Tagged(Child(null, "Main Camera", typeof(Camera), typeof(ReminderHolder), typeof(AlternateLinkHolder), typeof(GlitchHolder)), "MainCamera");
        Audio = Child(null, "Audio", typeof(AudioSource), typeof(AudioSource));
        SoundEffects = Tagged(Child(Audio, "SoundEffects", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource)), "SoundEffects");
        AudioList sounds = SoundEffects.AddComponent<AudioList>();
        for (int x = 0; x < 11; x++)
        {
            sounds.myAudioClipsList.Add(new AudioClip { name = "Sound" + x, length = 0.5f });
        }
        SystemBar = Tagged(Child(Canvas, "System_Bar"), "SMB");
        MenuManager menus = SystemBar.AddComponent<MenuManager>();
        menus.SMB_0 = Bar("SMB_0");
        menus.SMB_1 = Bar("SMB_1");
        menus.SMB_2 = Bar("SMB_2");
        menus.SMB_3 = Bar("SMB_3");
        menus.SMB_4 = Bar("SMB_4");
        menus.SMB_5 = Bar("SMB_5");
        menus.SMB_6 = Bar("SMB_6");
        menus.SMB_7 = Bar("SMB_7");
    }

    /// <summary>A menu bar prefab: one drop-down button whose child "Menu" holds its commands.</summary>
    static GameObject Bar(string name)
    {
        GameObject bar = Prefab(name);
        GameObject button = Child(bar, "File", typeof(MenuLauncher));
        Tagged(Child(button, "Menu"), "Menu").SetActive(false);
        return bar;
    }

    /// <summary>
    /// A window as the window prefabs are made: the frame tagged Window with its helper, mover and
    /// fade, the child Window_Main that holds the app, and the child WindowTitle.
    /// </summary>
    public static GameObject Window(GameObject parent, string name, WindowTypes type)
    {
        GameObject window = parent == null ? Prefab(name) : Child(parent, name);
        window.tag = "Window";
        window.AddComponent<CanvasGroup>();
        window.AddComponent<WindowMovement_Helper>().MenuType = type;
        window.AddComponent<FadeIn>().FadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        window.GetComponent<WindowMovement_Helper>().ChildReference = Child(window, "Window_Main", typeof(CanvasGroup), typeof(Text), typeof(Image));
        Child(window, "WindowTitle", typeof(Text));
        window.AddComponent<WindowMovement>();
        return window;
    }

    /// <summary>
    /// The terminal window: its text list four levels under the frame, with the input field, the
    /// line prefab, the commands in the order of the code's indices and the app windows they open.
    /// </summary>
    public static Terminal_Logic Terminal(GameObject parent)
    {
        GameObject window = Window(parent, "Terminal", WindowTypes.File_Manager);
        GameObject view = Child(Child(window.transform.Find("Window_Main").gameObject, "Scroll"), "Viewport");
        GameObject content = Child(view, "Content", typeof(IconLauncher));
        Terminal_Logic terminal = content.AddComponent<Terminal_Logic>();
        terminal.InputFieldObj = Child(window, "InputField", typeof(InputField));
        terminal.ScrollBarObj = Child(window, "Scrollbar", typeof(Scrollbar));
        terminal.TerminalTextPref = Prefab("TerminalText", typeof(Text));
        string[] apps = { "Doll_Atelier", "Gem_Writer", "Love_Letter", "M.Net_Browser", "M.Net_Chat", "Kitty_Friend", "Friendly_Reminder", "Splendid_View", "Terminal", "Wallpapers" };
        terminal.ExecutableCodes = apps.Select(a => "/Applications/" + a + ".play").Concat(new[]
        {
            "ls", "ls /Alex/Applications", "ls /Alex/Documents", "ls /Alex/Pictures", "ls /Alex", "ls /John", "su ",
            "ls /John/Applications", "ls /John/Documents", "ls /John/Documents/work", "ls /John/Documents/other",
            "/Documents/other/REMINDER.txt", "su", "/Applications/M.Net_Chat_Session.play", "/Documents/work/proposal.txt", "help",
            "./ProtoGirl.play", "./CutiePatootie.play", "./BigHead.play", "./Track44.play", "ls /Desktop"
        }).ToList();
        terminal.AppsToLaunch = apps.Concat(new[] { "REMINDER", "proposal", "M.Net_Chat" }).Select(a => Window(null, a, WindowTypes.Dialog)).ToArray();
        return terminal;
    }
}
