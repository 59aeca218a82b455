/*
 * Reacts to objects entering its trigger by their layer: layer 8 loads build scene 1 and layer 10
 * quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            SceneManager.LoadScene(1);
        }
        else if (other.gameObject.layer == 9)
        {
            
        }
        else if (other.gameObject.layer == 10)
        {
            Application.Quit();
        }
    }
}
