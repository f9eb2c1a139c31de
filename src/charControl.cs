using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's character: walks, falls until DetecGround finds ground, jumps, fires waves and
/// collects items.
/// </summary>
public class charControl : MonoBehaviour
{
    public int player;
    public List<GameObject> array = new List<GameObject>();
    public DetecGround detecGround;
    public GameObject wave;
    // Per physics step, like the enemy's velocities.
    public float speed = .03f, jumpVelocity = .1f, gravity = .005f;
    float velocityY;
    bool facingRight = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Jump"+player) && detecGround.grounded)
        {
            velocityY = jumpVelocity;
        }
        if (Input.GetButtonDown("Fire"+player))
        {
            GameObject newWave = Instantiate(wave);
            newWave.transform.position = transform.position;
            newWave.GetComponent<WaveShot>().leftRigth = facingRight ? 1 : 0;
        }
    }

    void FixedUpdate()
    {
        float horizontal = Input.GetAxis("Horizontal"+player);
        if (horizontal != 0)
        {
            facingRight = horizontal > 0;
        }
        // Falls while in the air; a jump leaves the ground before grounded stops it.
        if (detecGround.grounded && velocityY <= 0)
        {
            velocityY = 0;
        }
        else
        {
            velocityY -= gravity;
        }
        transform.Translate(new Vector3(horizontal * speed, velocityY));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Items are kept so DoorDisable can read their tags.
        if (collision.tag.StartsWith("Item"))
        {
            array.Add(collision.gameObject);
            collision.gameObject.SetActive(false);
        }
    }
}
