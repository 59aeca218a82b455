// A stand-in for the Unity engine, holding just what the scripts call; it is not the engine.
// This is the engine loop (host), which only the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    // Index i lays out scene i.
    public static readonly List<Action> BuildSettings = new List<Action>();

    public static readonly string[] LayerNames = new string[32];

    // The loaded scene's roots.
    public static readonly List<GameObject> Roots = new List<GameObject>();

    public static bool QuitAsked;

    internal static readonly List<GameObject> kept = new List<GameObject>();

    internal static int activeScene, sceneToLoad = -1;

    internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore;

    static double time;

    static int frame;

    static readonly List<Routine> routines = new List<Routine>();

    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    class Routine
    {
        public MonoBehaviour owner;

        public IEnumerator steps;

        public int frame;

        public double resumeAt;
    }

    // Loads a scene that was asked for, sets input and time, wakes new behaviours, sends trigger
    // messages, updates, then resumes coroutines.
    public static void Frame(float deltaTime, params KeyCode[] keys)
    {
        if (sceneToLoad >= 0)
        {
            foreach (var root in Roots.ToArray())
            {
                if (!kept.Contains(root))
                    Object.Destroy(root);
            }
            activeScene = sceneToLoad;
            sceneToLoad = -1;
            BuildSettings[activeScene]();
        }
        heldBefore = held;
        held = new HashSet<KeyCode>(keys);
        Time.deltaTime = deltaTime;
        time += deltaTime;
        frame++;

        WakeUp();
        SendTriggers();
        foreach (var behaviour in Active<MonoBehaviour>())
        {
            if (behaviour.started)
                Send(behaviour, "Update", null);
        }
        foreach (var routine in routines.ToArray())
        {
            if (routine.owner.destroyed)
                routines.Remove(routine);
            else if (routines.Contains(routine) && routine.frame < frame && time + 1e-4 >= routine.resumeAt)
                Step(routine);
        }
    }

    // The components of T on objects active in the hierarchy.
    internal static List<T> Active<T>()
    {
        var found = new List<T>();
        foreach (var root in Roots.ToArray())
            Collect(root.transform, found);
        return found;
    }

    static void Collect<T>(Transform transform, List<T> found)
    {
        if (!transform.gameObject.active)
            return;
        foreach (var component in transform.gameObject.components)
        {
            if (component is T item)
                found.Add(item);
        }
        foreach (var child in transform.children)
            Collect(child, found);
    }

    // Awake on every new behaviour, those that Awake makes included, then Start.
    static void WakeUp()
    {
        while (true)
        {
            var sleeping = Active<MonoBehaviour>().FindAll(behaviour => !behaviour.awoken);
            foreach (var behaviour in sleeping)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake", null);
            }
            if (sleeping.Count > 0)
                continue;
            var waiting = Active<MonoBehaviour>().FindAll(behaviour => !behaviour.started);
            if (waiting.Count == 0)
                return;
            foreach (var behaviour in waiting)
            {
                behaviour.started = true;
                Send(behaviour, "Start", null);
            }
        }
    }

    static void SendTriggers()
    {
        var colliders = Active<Collider>();
        var overlapping = new HashSet<(Collider, Collider)>();
        for (var i = 0; i < colliders.Count; i++)
        {
            for (var j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.Overlaps(b))
                    overlapping.Add((a, b));
            }
        }
        foreach (var (a, b) in overlapping)
        {
            if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                Touch(a, b, "OnTriggerEnter");
        }
        foreach (var (a, b) in touching)
        {
            if (!overlapping.Contains((a, b)) && !overlapping.Contains((b, a)))
                Touch(a, b, "OnTriggerExit");
        }
        touching = overlapping;
    }

    // Every behaviour on each of the two objects gets the message with the other collider.
    static void Touch(Collider a, Collider b, string message)
    {
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            foreach (var behaviour in self.gameObject.components.FindAll(component => component is MonoBehaviour))
                Send((MonoBehaviour)behaviour, message, other);
        }
    }

    // Calls the message by name, public or private, on a behaviour of an active object; the
    // argument goes only to a message that takes one.
    static void Send(MonoBehaviour behaviour, string message, object argument)
    {
        if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
            return;
        var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
    {
        var routine = new Routine { owner = owner, steps = steps };
        routines.Add(routine);
        Step(routine);
    }

    internal static void StopCoroutine(IEnumerator steps)
    {
        routines.RemoveAll(routine => routine.steps == steps);
    }

    // Runs to the next yield: after WaitForSeconds it goes on once that much frame time has
    // passed, after anything else in the next frame.
    static void Step(Routine routine)
    {
        routine.frame = frame;
        if (!routine.steps.MoveNext())
            routines.Remove(routine);
        else
            routine.resumeAt = time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
    }
}
