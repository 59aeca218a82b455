using UnityEngine;

/// <summary>
/// Holds references for a bucket; it has no behaviour of its own.
/// </summary>
public class BucketController : MonoBehaviour
{
    public bool isFilled = false;

    public GameObject filled;

    public GameObject empty;
    
    public GameObject DropSpotText;
    
    public GameObject FillWaterText;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
