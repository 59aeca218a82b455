// A stand-in for the Unity engine, holding just what the scripts call; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    internal bool destroyed;

    // A destroyed object equals null.
    public static bool operator ==(Object a, Object b)
    {
        bool aIsNull = (object)a == null || a.destroyed, bIsNull = (object)b == null || b.destroyed;
        return aIsNull || bIsNull ? aIsNull && bIsNull : (object)a == (object)b;
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object target) => target != null;

    public override bool Equals(object other) => ReferenceEquals(this, other);

    public override int GetHashCode() => base.GetHashCode();

    // Destroys the object and its children at once.
    public static void Destroy(GameObject target)
    {
        // Unity delays actual destruction until after the current frame's update loop; here the
        // tree leaves the scene roots or its parent and equals null right after this call.
        target.transform.Detach();
        MarkDestroyed(target.transform);
    }

    static void MarkDestroyed(Transform transform)
    {
        transform.gameObject.destroyed = transform.destroyed = true;
        foreach (var component in transform.gameObject.components)
            component.destroyed = true;
        foreach (var child in transform.children)
            MarkDestroyed(child);
    }

    public static void DontDestroyOnLoad(GameObject target)
    {
        var root = target.transform;
        while (root.parent != null)
            root = root.parent;
        Engine.kept.Add(root.gameObject);
    }

    public static GameObject Instantiate(GameObject original) => Instantiate(original, null, false);

    // A deep copy keeping the original's local position, rotation and scale; component fields that
    // point inside the copied tree point at the copy's own.
    public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
    {
        // worldPositionStays is ignored, so the copy always takes the original's local values,
        // whereas Unity keeps the world position when it is true. Every instance field of the
        // component's own classes is copied, private ones included, where Unity copies only
        // serialized fields.
        var copies = new Dictionary<Object, Object>();
        var copy = Copy(original, parent, copies);
        copy.name = original.name + "(Clone)";
        foreach (var pair in copies)
        {
            if (!(pair.Key is Component) || pair.Key is Transform)
                continue;
            for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value is Object target && copies.TryGetValue(target, out var own) ? own : value);
                }
            }
        }
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(original.name) { layer = original.layer, active = original.active };
        copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        copy.transform.localScale = original.transform.localScale;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (var component in original.components)
        {
            var made = (Component)Activator.CreateInstance(component.GetType());
            made.gameObject = copy;
            copy.components.Add(made);
            copies[component] = made;
        }
        foreach (var child in original.transform.children)
            Copy(child.gameObject, copy.transform, copies);
        return copy;
    }
}

public class GameObject : Object
{
    public int layer;

    internal bool active = true;

    internal readonly List<Component> components = new List<Component>();

    public readonly Transform transform;

    // (host) A new object is a root of the loaded scene.
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.Roots.Add(this);
    }

    public bool activeSelf => active;

    internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        active = value;
    }

    public T GetComponent<T>()
    {
        foreach (var component in components)
        {
            if (component is T found)
                return found;
        }
        return default;
    }

    // (host)
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine)
    {
        Engine.StartCoroutine(this, routine);
    }

    public void StopCoroutine(IEnumerator routine)
    {
        Engine.StopCoroutine(routine);
    }
}
