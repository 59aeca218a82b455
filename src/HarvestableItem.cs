/*
 * Drives a harvestable object's visuals: HighLight swaps between its normal and highlighted
 * models, and Harvest switches it to the harvested model and hands back the Holdable object for
 * the player to carry.
 */
using UnityEngine;

public class HarvestableItem : MonoBehaviour
{
    public string Name = "";
    
    public GameObject HarvestableState;

    public GameObject HarvestableActive;

    public GameObject HarvestedState;

    public GameObject MainCollider;

    public GameObject Holdable;

    private bool harvested;

    public void HighLight(bool highlight)
    {
        if (harvested)
            return;

        HarvestableActive.SetActive(highlight);
        HarvestableState.SetActive(!highlight);
    }

    public GameObject Harvest()
    {
        // Only the first call returns Holdable; later calls return null.
        if (harvested)
            return null;

        HarvestedState.SetActive(true);
        MainCollider.SetActive(false);
        HarvestableState.SetActive(false);
        HarvestableActive.SetActive(false);

        harvested = true;

        return Holdable;
    }
}
