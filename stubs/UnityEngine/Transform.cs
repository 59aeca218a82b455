// A stand-in for the Unity engine, holding just what the scripts call; it is not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Vector3 localPosition;

    internal Quaternion localRotation = Quaternion.identity;

    public Vector3 localScale = new Vector3(1, 1, 1);

    internal readonly List<Transform> children = new List<Transform>();

    Transform parentTransform;

    // Setting it (host) keeps the local position, rotation and scale.
    public Transform parent
    {
        get { return parentTransform; }
        // Unity's parent setter instead keeps the world position, rotation and scale, changing the
        // local ones.
        set
        {
            Detach();
            parentTransform = value;
            if (value == null)
                Engine.Roots.Add(gameObject);
            else
                value.children.Add(this);
        }
    }

    internal void Detach()
    {
        if (parentTransform == null)
            Engine.Roots.Remove(gameObject);
        else
            parentTransform.children.Remove(this);
    }

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.rotation * localPosition + parent.position; }
        set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
    }

    public Quaternion rotation
    {
        get { return parent == null ? localRotation : Quaternion.Multiply(parent.rotation, localRotation); }
        set { localRotation = parent == null ? value : Quaternion.Multiply(Quaternion.Inverse(parent.rotation), value); }
    }

    public Vector3 forward => rotation * Vector3.forward;

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

    // A direct child by name, active or not.
    public Transform Find(string name) => children.Find(child => child.gameObject.name == name);

    public Transform GetChild(int index) => children[index];

    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}
