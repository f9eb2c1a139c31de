/*
 * While the player stays in this trigger, its charControl array is searched for an object tagged
 * "Item" followed by doorNumber (for example "Item2" when doorNumber is 2). Any match disables
 * `pai`'s BoxCollider2D and shows the open-door sprite.
 */
using UnityEngine;

public class DoorDisable : MonoBehaviour
{
    public GameObject pai;
    public int doorNumber;
    public Sprite OpenDoorSprite;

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
            foreach(GameObject x in collision.GetComponent<charControl>().array)
            {
                if(x.tag == "Item"+doorNumber)
                {
                    pai.GetComponent<BoxCollider2D>().enabled = false;
                    pai.GetComponent<SpriteRenderer>().sprite = OpenDoorSprite;
                }    
            }
        }
    }
}
