/*
 * Keeps the camera in step with the player. Each frame it checks whether the player reference has
 * gone null; the first time it does, it waits two seconds and then loads scene 1. A player
 * touching the camera's collider switches the camera between two fixed x positions. The `left`
 * flag records which of those positions is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraLogic : MonoBehaviour
{
    bool left;
    bool up;
    float newXlocation;
    public GameObject player;
    bool sceneReseted;
    
    // Start is called before the first frame update
    void Start()
    {
        sceneReseted = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's overloaded equality reports a destroyed GameObject as null. `sceneReseted` makes
        // sure the reload coroutine starts only once.
        if (player == null && sceneReseted == false)
        {
            StartCoroutine("ReloadGame");
            Debug.Log("EL MAMUTE MURRIO");
            sceneReseted = true;
        }
    }
    

    private IEnumerator ReloadGame()
    {
        Debug.Log("reload");
        yield return new WaitForSeconds(2);
        SceneManager.LoadSceneAsync(1);
    }
    

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Player"){
            // Example: the camera is at x 0 and the player touches it at x 2.5. The camera jumps
            // to 4.7 and the player moves to 2.9, which pushes the player past the collider so it
            // does not trigger straight back.
            if(collision.transform.position.x > gameObject.transform.position.x){
                if(left == false){
                    gameObject.transform.position = new Vector3(4.7f, gameObject.transform.position.y, -10);
                    collision.transform.position = new Vector3(collision.transform.position.x + 0.4f, collision.transform.position.y, collision.transform.position.z);
                    left = true;
                }
                
            }else if(left == true){
                gameObject.transform.position = new Vector3(0, gameObject.transform.position.y, -10);
                collision.transform.position = new Vector3(collision.transform.position.x - 0.4f, collision.transform.position.y, collision.transform.position.z);
                left = false;
            }
        }
    }
}
