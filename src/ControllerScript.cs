using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu button handlers; scene indices follow the build settings order: 0 menu, 1 game, 2 credits.
/// </summary>
public class ControllerScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGame()
    {
        // Index 1 is also the scene CameraLogic reloads after the player dies.
        SceneManager.LoadSceneAsync(1);
    }

    public void GoToCredits()
    {
        SceneManager.LoadSceneAsync(2);
    }

    public void GoBack()
    {
        SceneManager.LoadSceneAsync(0);
    }

    public void Quit()
    {
        Application.Quit();    
    }

}
