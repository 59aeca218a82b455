/*
 * Loads the next scene once an object named Player has stayed in its trigger for about five
 * seconds, widening the loader bar each second; leaving the trigger stops the countdown and resets
 * the bar.
 */
using System.Collections;
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public GameObject loader;
    
    IEnumerator coroutine;
    
    private float currCountdownValue;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "Player")
        {
            Debug.Log("Enter");
            coroutine = StartCountdown();
            StartCoroutine(coroutine);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "Player")
        {
            Debug.Log("Exit");
            StopCoroutine(coroutine);
            // Restores X scale 0, so a fresh entry regrows the bar from 0 to 1.0 over the five
            // steps.
            loader.transform.localScale = new Vector3(0, 1, 0.2f);
        }
    }
    
    public IEnumerator StartCountdown()
    {
        Debug.Log("counter started!");
        currCountdownValue = 5;
        while (currCountdownValue > 0)
        {
            Debug.Log("Countdown: " + currCountdownValue);
            loader.transform.localScale += new Vector3((5 - currCountdownValue) / 10, 0, 0);
            yield return new WaitForSeconds(1);
            currCountdownValue--;
        }
        
        GameManager.instance.NextLevel();
    }
}
