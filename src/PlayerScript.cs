/*
 * Controls the player: WASD movement and facing, picking up harvestable items, and dropping them
 * at drop locations against the level's needs. Each frame ItemCasting highlights the harvestable
 * ahead into lastHarvestable. ItemHarvesting then handles space: the first press harvests that
 * item into a carried copy under HoldingSpot, and a later press over a drop location tallies it
 * and calls CheckLevelFinished. Once every NeededItems entry is met, particles show and a
 * countdown calls GameManager.NextLevel. StopHolding lets other scripts take the carried item
 * away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Pairs an item, matched by Name, with a count; used both for the level's required amounts and
    /// for the running tally of drops.
    /// </summary>
    [Serializable]
    public class HarvestableNeeded
    {
        public HarvestableItem HarvestableItem;

        public int Amount;
    }

    public float MovementSpeed;

    public float RotationSpeed;
    
    public Animator animator;
    
    public GameObject HoldingSpot;

    public GameObject DropSpot;

    public GameObject HarvestText;

    public GameObject DropspotText;
    
    public GameObject GetWaterText;

    public GameObject DropSlot;

    public List<HarvestableNeeded> NeededItems = new List<HarvestableNeeded>();

    /// <summary>
    /// Set by ItemCasting to the item under the ray; it stays set while something is carried
    /// because ItemCasting returns early then, which is what lets the drop branch in ItemHarvesting
    /// run.
    /// </summary>
    private HarvestableItem lastHarvestable;

    private GameObject currentlyHolding;

    /// <summary>
    /// Public so the campfire can read what kind of item is carried; NonSerialized keeps it out of
    /// the Inspector.
    /// </summary>
    [NonSerialized]
    public HarvestableItem currentHarvestable;
    
    private List<HarvestableNeeded> harvested = new List<HarvestableNeeded>();

    public GameObject particles;

    private Vector3 offset = new Vector3(0,-4,0);

    private float currCountdownValue;
    
    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        
        HarvestText.SetActive(false);
        DropspotText.SetActive(false);
        GetWaterText.SetActive(false);
        DropSlot.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        ItemCasting();
        ItemHarvesting();

        // Any of the four keys moves the player along its current facing, while the blocks below
        // only turn it, so travel follows the rotation.
        if (Input.GetKey(KeyCode.W) ||
            Input.GetKey(KeyCode.A) ||
            Input.GetKey(KeyCode.S) ||
            Input.GetKey(KeyCode.D))
        {
            transform.position += transform.forward * (MovementSpeed * Time.deltaTime);

            animator.SetBool("IsWalking", true);
        }
        else
        {
            animator.SetBool("IsWalking", false);
        }

        if (Input.GetKey(KeyCode.W))
        {
            // RotationSpeed is a fixed fraction per frame, not scaled by Time.deltaTime; with
            // several keys held, each Slerp runs in turn in W, S, A, D order.
            transform.rotation = Quaternion.Slerp(transform.rotation,  Quaternion.Euler( 0, 0, 0), RotationSpeed);
        }

        if (Input.GetKey(KeyCode.S))
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 180, 0), RotationSpeed);
        }

        if (Input.GetKey(KeyCode.A))
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, -90, 0), RotationSpeed);
        }

        if (Input.GetKey(KeyCode.D))
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 90, 0), RotationSpeed);
        }
    }

    void ItemCasting()
    {
        // While carrying, no new target is searched for.
        if (currentlyHolding)
            return;
        
        int layerMask = LayerMask.GetMask("Harvestable");
        
        RaycastHit hit;
        if (Physics.Raycast(transform.position + offset, transform.TransformDirection(Vector3.forward), out hit, 10, layerMask))
        {
            // The hit collider is expected on a child, so the HarvestableItem is looked up on its
            // parent.
            var harvestableItem = hit.transform.parent.gameObject;
            if (harvestableItem.GetComponent<HarvestableItem>() != null)
            {
                if (lastHarvestable != harvestableItem)
                {
                    if (lastHarvestable != null)
                        lastHarvestable.HighLight(false);
                    
                    lastHarvestable = harvestableItem.GetComponent<HarvestableItem>();
                    lastHarvestable.HighLight(true);
                    HarvestText.SetActive(true);
                }
            }
            else if (lastHarvestable != null)
            {
                lastHarvestable.HighLight(false);
                HarvestText.SetActive(false);
                lastHarvestable = null;
            }
        }
        else if (lastHarvestable != null)
        {
            lastHarvestable.HighLight(false);
            HarvestText.SetActive(false);
            lastHarvestable = null;
        }
    }

    void ItemHarvesting()
    {
        if (Input.GetKeyDown("space"))
        {
            if (lastHarvestable != null)
            {
                if (currentlyHolding == null)
                {
                    Debug.Log("Harvesting!");
                    // Harvest marks the item as used and returns its Holdable object, which serves
                    // as the template for the carried copy.
                    currentlyHolding = lastHarvestable.Harvest();
                    currentHarvestable = lastHarvestable;
                    // A bucket needs water before it can be dropped, so it shows the water prompt
                    // instead of the drop prompt.
                    if (currentlyHolding.GetComponent<BucketFiller>() != null)
                        GetWaterText.SetActive(true);
                    else
                        DropspotText.SetActive(true);
                    
                    HarvestText.SetActive(false);
                    
                    animator.SetBool("IsHoldingCrate", true);

                    DropSlot.SetActive(true);

                    Debug.Log(currentlyHolding.name);
                    // Instantiate names a copy after its source plus (Clone), so a copy hidden by
                    // an earlier drop is found by name and shown again instead of making another.
                    if (HoldingSpot.transform.Find(currentlyHolding.name + "(Clone)") != null)
                    {
                        Debug.Log("Found item!");
                        currentlyHolding = HoldingSpot.transform.Find(currentlyHolding.name + "(Clone)").gameObject;
                        currentlyHolding.SetActive(true);
                    }
                    else
                    {
                        currentlyHolding = Instantiate(currentlyHolding, HoldingSpot.transform, false);
                    }
                }
                else if(lastHarvestable != null && currentlyHolding != null)
                {
                    Debug.Log("Dropping crate");
                    int layerMask = LayerMask.GetMask("DropLocation");

                    RaycastHit hit;
                    // A drop only counts when a DropLocation collider lies within 10 units
                    // straight below the holding spot.
                    if (Physics.Raycast(HoldingSpot.transform.position, Vector3.down, out hit, 10, layerMask))
                    {
                        var bucket = currentlyHolding.GetComponent<BucketFiller>();
                        // An empty bucket stays in hand and the press does nothing.
                        if (bucket != null && bucket.IsFilled == false)
                            return;
                        
                        // Tallies are keyed by Name, so different objects sharing a Name add to
                        // one entry: a second Wood drop raises its Amount from 1 to 2.
                        var harvestedItem = harvested.FirstOrDefault(i => i.HarvestableItem.Name == currentHarvestable.Name);

                        if (harvestedItem != null)
                        {
                            harvestedItem.Amount += 1;
                            Debug.Log(
                                "++Adding: " + harvestedItem.HarvestableItem.Name + " Total:" + harvestedItem.Amount);
                        }
                        else
                        {
                            harvestedItem = new HarvestableNeeded
                            {
                                HarvestableItem = currentHarvestable, Amount = 1
                            };

                            harvested.Add(harvestedItem);
                            
                            Debug.Log("Adding: " + harvestedItem.HarvestableItem.Name + " Total:" + harvestedItem.Amount);
                        }

                        CheckLevelFinished();
                        
                        DropspotText.SetActive(false);
                        // The copy is hidden, not destroyed, so the next pickup of the same item
                        // can reuse it.
                        currentlyHolding.SetActive(false);
                        currentlyHolding = null;
                        currentHarvestable = null;

                        animator.SetBool("IsHoldingCrate", false);
                    }
                    else
                    {
                        Debug.Log("WTF");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empties the player's hands without tallying anything; CampfireController calls it after
    /// placing a log.
    /// </summary>
    public void StopHolding()
    {
        DropspotText.SetActive(false);
        if (currentlyHolding != null)
        {
            currentlyHolding.SetActive(false);
        }
        currentlyHolding = null;
        currentHarvestable = null;

        animator.SetBool("IsHoldingCrate", false);
    }

    /// <summary>
    /// Finished only when every NeededItems entry has a tally with the same Name and at least its
    /// Amount; with Wood needed twice and one dropped, the Amount check fails. An empty NeededItems
    /// list finishes on the first drop.
    /// </summary>
    void CheckLevelFinished()
    {
        var finished = true;
        foreach (var harvestable in NeededItems)
        {
            var item = harvested.FirstOrDefault(i => i.HarvestableItem.Name == harvestable.HarvestableItem.Name);
            if (item == null)
            {
                finished = false;
                break;
            }
            if (item.Amount < harvestable.Amount)
            {
                finished = false;
                break;
            }
        }

        if (finished)
        {
            Debug.Log("LevelFinished!");
            particles.SetActive(true);
            StartCoroutine(StartCountdown(5));
        }
    }

    /// <summary>
    /// With 5 it logs 5, 4, 3, 2, 1 a second apart, then asks GameManager to load the next scene.
    /// </summary>
    public IEnumerator StartCountdown(float countdownValue = 10)
    {
        currCountdownValue = countdownValue;
        while (currCountdownValue > 0)
        {
            Debug.Log("Countdown: " + currCountdownValue);
            yield return new WaitForSeconds(1);
            currCountdownValue--;
        }
        
        GameManager.instance.NextLevel();
    }
}
