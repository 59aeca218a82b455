using UnityEngine;

/// <summary>
/// Follows the player on X and Z while keeping the camera's own height.
/// </summary>
public class CameraScript : MonoBehaviour
{
    public GameObject PlayerObject;

    public float FollowSpeed;

    public float Zoffset;
    
    public float Xoffset;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // FollowSpeed is the fraction of the way closed per second of frame time, so 0 never
        // moves.
        transform.position = 
            Vector3.Lerp(transform.position, 
                new Vector3(PlayerObject.transform.position.x + Xoffset,transform.position.y, PlayerObject.transform.position.z + Zoffset),
                FollowSpeed * Time.deltaTime);
    }
}
