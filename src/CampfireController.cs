/*
 * Builds a campfire log by log as the player delivers wood, then lights it and moves on to the
 * next scene. Start hides every child of Wood and records it in WoodLogs. Each time the player
 * model enters the trigger carrying an item named Wood, the next child is shown and StopHolding
 * empties the player's hands. The delivery that shows the last child lights the fire, shows the
 * end particles and starts a five-second countdown to GameManager.NextLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CampfireController : MonoBehaviour
{
    public GameObject Wood;

    public GameObject Fire;

    public GameObject EndParticles;

    private bool TurnedOn = false;
    
    public List<GameObject> WoodLogs = new List<GameObject>();

    /// <summary>
    /// Starts at -1 so the first increment gives child index 0; with three logs, deliveries set it
    /// to 0, 1 and 2, and the third lights the fire.
    /// </summary>
    private int TotalWood = -1;

    float currCountdownValue;
    
    private void Start()
    {
        foreach (Transform wood in Wood.transform)
        {
            wood.gameObject.SetActive(false);
            WoodLogs.Add(wood.gameObject);
        }
        
        Fire.SetActive(false);
        
        EndParticles.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (TurnedOn)
            return;

        if (other.gameObject.name == "PlayerModel")
        {
            Debug.Log("test");
            PlayerScript player = other.gameObject.GetComponent<PlayerScript>();
            if (player != null)
            {
                Debug.Log("test");
                if (player.currentHarvestable != null)
                    if (player.currentHarvestable.Name == "Wood")
                    {
                        TotalWood++;
                        if (TotalWood == WoodLogs.Count - 1)
                        {
                            Wood.transform.GetChild(TotalWood).gameObject.SetActive(true);
                            player.StopHolding();

                            TurnedOn = true;
                            Fire.SetActive(true);
                            EndParticles.SetActive(true);
                            
                            StartCoroutine(StartCountdown(5));
                        }
                        else
                        {
                            Wood.transform.GetChild(TotalWood).gameObject.SetActive(true);
                            player.StopHolding();
                        }
                    }
            }
        }
    }

    /// <summary>
    /// Waits one second per step, so a value of 5 takes about five seconds before the scene change.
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
