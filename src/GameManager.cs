/*
 * Keeps one GameManager alive across scene loads, moves through the build's scene list in order,
 * and quits the application on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    
    private int level;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void NextLevel()
    {
        Debug.Log("NextLevel");
        // With four scenes in the build and index 3 active, next is 4, which equals the count, so
        // nothing loads and only the end is logged.
        var next = SceneManager.GetActiveScene().buildIndex + 1;
        Debug.Log(next);
        Debug.Log(SceneManager.sceneCountInBuildSettings);
        if (SceneManager.sceneCountInBuildSettings > next)
        {
            SceneManager.LoadScene(next);
        }
        else if (SceneManager.sceneCountInBuildSettings == next)
        {
            Debug.Log("Game Ended");
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
