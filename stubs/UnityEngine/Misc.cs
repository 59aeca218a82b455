// A stand-in for the Unity engine, holding just what the scripts call; it is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
    W,
    A,
    S,
    D,
    Space
}

public static class Input
{
    // Held in this frame.
    public static bool GetKey(KeyCode key)
    {
        return Engine.held.Contains(key);
    }

    // Held in this frame and not in the one before; the name is a KeyCode name in any case.
    public static bool GetKeyDown(string name)
    {
        var key = Enum.Parse<KeyCode>(name, true);
        return Engine.held.Contains(key) && !Engine.heldBefore.Contains(key);
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public static class Application
{
    public static void Quit()
    {
        Engine.QuitAsked = true;
    }
}

public enum CursorLockMode
{
    Locked
}

public static class Cursor
{
    public static CursorLockMode lockState { get; set; }
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

    public void SetBool(string name, bool value)
    {
        values[name] = value;
    }

    // (host)
    public bool GetBool(string name)
    {
        return values.TryGetValue(name, out var value) && value;
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}
