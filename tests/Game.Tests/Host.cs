/*
 * Puts tests where the console host stands. Launch resets the engine loop and the shared managers
 * through reflection, builds the launcher and runs ten frames. The other helpers either step the
 * loop or read state. Each input helper injects one event and then steps once, so its effect can
 * already be seen when it returns.
 */
using System;
using System.Reflection;
using UnityEngine;
using User.Audio;

/// <summary>
/// Starts the game as the console host does, on a clean engine and fresh managers, and steps it.
/// </summary>
public static class Host
{
    public static GameLauncher Launch(Action<GameLauncher> inspector = null)
    {
        EngineLoop.Reset();
        foreach (Type manager in new[] { typeof(EventSystem), typeof(ViewModuleManager), typeof(DataModuleManager), typeof(MapManager) })
        {
            // Sets each manager's static s_instance field to null, so that state held by a
            // previous launch in the same process is not reused.
            typeof(Singleton<>).MakeGenericType(manager).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        // Empties the dispatcher's listener table in place, so that handlers added by an earlier
        // launch are not called for this one.
        typeof(EventDispatcher).GetField("m_listeners", BindingFlags.NonPublic | BindingFlags.Instance).FieldType.GetMethod("Clear")
            .Invoke(typeof(EventDispatcher).GetField("m_listeners", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EventDispatcher.Instance), null);
        GameObject root = new GameObject("GameLauncher");
        // The object is built inactive so the inspector can set launcher fields before activation
        // runs the component's startup code.
        root.SetActive(false);
        GameLauncher launcher = root.AddComponent<GameLauncher>();
        inspector?.Invoke(launcher);
        root.SetActive(true);
        // Ten frames let the launcher finish starting up before the caller gets it.
        Frames(10);
        return launcher;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step();
        }
    }

    public static void Click(string name)
    {
        // Click reports false when no active object has that name, so the call stops here instead
        // of stepping on.
        if (!UICamera.Click(name))
        {
            throw new InvalidOperationException("no active object " + name);
        }
        EngineLoop.Step();
    }

    public static void Tap()
    {
        Input.InjectTouch(TouchPhase.Began);
        EngineLoop.Step();
    }

    public static T View<T>(string name) where T : class
    {
        return Singleton<ViewModuleManager>.GetSingleton().GetViewModule<T>(name);
    }

    public static bool IsOpened(string name)
    {
        return Singleton<ViewModuleManager>.GetSingleton().IsOpened(name);
    }

    public static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<UILabel>().text;
    }
}
