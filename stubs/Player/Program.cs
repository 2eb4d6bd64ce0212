// Stand-in for the engine's player: a console host that runs the game headless. It creates the
// first object with GameLauncher (its inspector fields set from the command line, as a scene
// would), runs the frame loop, turns typed lines into input and prints the "screen" as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using com.ootii.Cameras;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = Console.In;
        GameObject root = new GameObject("GameLauncher");
        // In Unity, a component added to an inactive object gets its Awake only when the object is
        // activated; here the launcher's fields are set from the command-line arguments in
        // between.
        root.SetActive(false);
        GameLauncher launcher = root.AddComponent<GameLauncher>();
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--auto": launcher.isAutoMove = true; break;
                case "--new-camera": launcher.isNewCamerMode = true; break;
                case "--test-trigger": launcher.isTestTrigger = true; break;
                case "--midi": launcher.midiTxtName = args[++i]; break;
                default: input = new StreamReader(args[i]); break;
            }
        }
        root.SetActive(true);
        // Unlike the Unity player, whose frames run on their own, frames here advance only when
        // stepped: once after activation, once after each tap, hold, release, key or click line,
        // and count times for each frames line.
        EngineLoop.Step();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!Run(line.Trim()))
            {
                break;
            }
        }
        return 0;
    }

    /// <summary>Runs one typed line; false ends the session.</summary>
    public static bool Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        Console.WriteLine("> " + line);
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(arg));
                break;
            case "tap":
                Input.InjectTouch(TouchPhase.Began);
                EngineLoop.Step();
                break;
            case "hold":
                Input.SetHeld(true);
                Input.InjectTouch(TouchPhase.Began);
                EngineLoop.Step();
                break;
            case "release":
                Input.SetHeld(false);
                Input.InjectTouch(TouchPhase.Ended);
                EngineLoop.Step();
                break;
            case "key":
                Input.InjectKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                EngineLoop.Step();
                break;
            case "click":
                Click(arg);
                EngineLoop.Step();
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "ball":
                Console.WriteLine(BallState());
                break;
            case "quit":
                return false;
            default:
                if (!EditorLines.Run(words[0], arg)) Console.WriteLine("unknown line: " + line);
                break;
        }
        return !Application.isQuitRequested;
    }

    // A click's handler runs outside the frame loop; like the engine, the host logs what it throws and carries on.
    static void Click(string name)
    {
        try
        {
            Console.WriteLine(UICamera.Click(name) ? "clicked " + name : "no active object " + name);
        }
        catch (Exception e)
        {
            EngineLoop.ScriptExceptions.Add(e);
            Debug.LogException(e);
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step();
        }
    }

    /// <summary>The active UI objects with their label texts, sprite fills and buttons.</summary>
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject go in EngineLoop.RootObjects())
        {
            if (go.activeInHierarchy)
            {
                Describe(go.transform, "", text);
            }
        }
        return text.ToString();
    }

    static void Describe(Transform node, string path, StringBuilder text)
    {
        path = path.Length == 0 ? node.name : path + "/" + node.name;
        UILabel label = node.GetComponent<UILabel>();
        UISprite sprite = node.GetComponent<UISprite>();
        if (label != null)
        {
            text.AppendLine("  " + path + " \"" + label.text + "\"");
        }
        else if (sprite != null && sprite.fillAmount < 1f)
        {
            text.AppendLine("  " + path + " fill " + sprite.fillAmount.ToString("0.00"));
        }
        else if (node.GetComponent<UIEventListener>() != null)
        {
            text.AppendLine("  " + path + " [button]");
        }
        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                Describe(child, path, text);
            }
        }
    }

    public static string BallState()
    {
        foreach (GameObject go in EngineLoop.RootObjects())
        {
            Ball ball = go.GetComponentInChildren<Ball>();
            if (ball != null)
            {
                // Also what the ball carries (besides its own model and camera point) and the camera's motor.
                List<string> carried = new List<string>();
                for (int i = 0; i < ball.transform.childCount; i++)
                {
                    Transform child = ball.transform.GetChild(i);
                    if (child.gameObject.activeSelf && child.name != "model" && child.name != "CameraFollowTransform") carried.Add(child.name);
                }
                CameraController camera = GameController.m_gameControl ? GameController.m_gameControl.m_cameraManager.m_cameraController : null;
                return "ball " + ball.transform.position + " " + ball.CurrentState + (carried.Count > 0 ? " carrying " + string.Join(", ", carried) : "")
                    + (camera && camera.ActiveMotor ? " camera " + camera.ActiveMotor.Name : "");
            }
        }
        return "no ball";
    }
}
