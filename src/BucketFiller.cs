/*
 * Keeps a carried bucket's water model in step with its IsFilled flag, and fills the bucket once
 * when it touches an object on layer 15, switching the prompt shown.
 */
using UnityEngine;

public class BucketFiller : MonoBehaviour
{
    public GameObject Water;

    public bool IsFilled = false;
    
    public GameObject DropSpotText;
    
    public GameObject FillWaterText;
    
    // Start is called before the first frame update
    void Start()
    {
        Water.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Polling every frame lets other code flip IsFilled and the water follows; SetActive runs
        // only when the state differs.
        if (IsFilled && !Water.activeSelf)
        {
            Water.SetActive(true);
        }
        else if(!IsFilled && Water.activeSelf)
        {
            Water.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (IsFilled)
            return;
        
        if (other.transform.gameObject.layer == 15)
        {
            IsFilled = true;
            DropSpotText.SetActive(true);
            FillWaterText.SetActive(false);
        }
    }
}
