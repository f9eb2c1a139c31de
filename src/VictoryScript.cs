/*
 * When the player enters this trigger and this object's AudioSource is idle, it pauses the main
 * camera's audio, plays its own clip and remembers the player. While the clip plays, Q or joystick
 * button 7 destroys that player.
 */
using UnityEngine;

public class VictoryScript : MonoBehaviour
{
    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("To rodando");
        if(gameObject.GetComponent<AudioSource>().isPlaying){
            
            if(Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Joystick1Button7))
            {
                Destroy(player);
                
                
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // The isPlaying check keeps the clip from restarting on every physics step the player
        // stays inside.
        if(collision.tag == "Player" && !gameObject.GetComponent<AudioSource>().isPlaying)
        {
            Debug.Log("Oi?");
            Camera.main.GetComponent<AudioSource>().Pause();
            this.gameObject.GetComponent<AudioSource>().Play();
            player = collision.gameObject;
            
        }
    }
}
