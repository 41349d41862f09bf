using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts on a new desktop scene with the game's static state as a new run has it and a
/// save folder of its own; it fails when a script logged an exception.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string SaveFolder = Directory.CreateTempSubdirectory().FullName;

    protected SceneTest()
    {
        NewRun();
    }

    /// <summary>What a new run of the game starts from, keeping the save folder.</summary>
    protected void NewRun()
    {
        Host.Reset();
        foreach (Type type in typeof(ReminderHolder).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(null, null);
                }
            }
        }
        Application.persistentDataPath = SaveFolder;
        ReminderHolder.FlagDatabase.Clear();
        ReminderHolder.DesktopFiles.Clear();
        ReminderHolder.DayNumber = 0;
        ReminderHolder.Graymode = ReminderHolder.ChatOpen = ReminderHolder.Day4Gray2ndChatOpen = false;
        ReminderHolder.FanficTxt = null;
        MenuManager.PreviousPWT = WindowTypes.File_Manager;
        Gray_Activator.GraymodeEntry = false;
        DesktopScene.Build();
    }

    /// <summary>Adds a component to an inactive object, sets it up, then lets the object come to life.</summary>
    protected static T Added<T>(GameObject where, Action<T> setUp) where T : Component
    {
        bool active = where.activeSelf;
        where.SetActive(false);
        T component = where.AddComponent<T>();
        setUp(component);
        where.SetActive(active);
        return component;
    }

    /// <summary>Whether one of the three sound effect sources was last given this sound.</summary>
    protected static bool Played(int sound)
    {
        return DesktopScene.SoundEffects.GetComponents<AudioSource>().Any(s => s.clip != null && s.clip.name == "Sound" + sound);
    }

    /// <summary>Steps frames until done, for at most the given seconds.</summary>
    protected static void RunUntil(Func<bool> done, float seconds = 10)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            Host.Step();
        }
    }

    public void Dispose()
    {
        Directory.Delete(SaveFolder, true);
        Assert.Empty(Host.Exceptions);
    }
}
