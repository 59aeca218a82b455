using UnityEngine;

/// <summary>
/// Marks a drop spot with the item it is meant for.
/// </summary>
public class DropLocation : MonoBehaviour
{
    public HarvestableItem dropItem;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
