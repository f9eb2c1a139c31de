/*
 * Takes a player down the stairs and moves the camera with them. When a player in this trigger
 * pushes its own vertical axis to -0.5 or lower, the player is moved, after 0.6 seconds, to 0.25
 * below `destino`. If a camera is set and direction is exactly "Up" or "Down", the camera shifts
 * 3.26 units that way. waitTeleport blocks new requests until the move finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stairs : MonoBehaviour
{
    public Transform destino;
    public GameObject camera;
    public string direction;
    GameObject player;
    bool waitTeleport;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            player = collision.gameObject;
            // The axis name is "Vertical" plus the player's charControl `player` value, for
            // example "Vertical1".
            if (waitTeleport == false && Input.GetAxis("Vertical"+collision.GetComponent<charControl>().player) <= -0.5)
            {
                waitTeleport = true;
                StartCoroutine("setDestination");
            }
        }
    }


    IEnumerator setDestination()
    {
        yield return new WaitForSeconds(.6f);
        // This uses the player last stored in the field, since the coroutine takes no arguments.
        player.transform.position = new Vector2(destino.position.x, destino.position.y - 0.25f);
        if(camera != null)
        {
            if (direction == "Up")
            {
                camera.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y + 3.26f, -10);
            }
            if (direction == "Down")
            {
                camera.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y - 3.26f, -10);
            }

        }
        // Clearing the flag only after the move means holding down cannot queue more teleports.
        waitTeleport = false;
    }
}
