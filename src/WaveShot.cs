/*
 * Drives a wave projectile. It moves 1/80 unit per fixed step, right when leftRigth is 1 and left
 * for any other value. Its child sprite faces the same way, drawn at 60% opacity. The sprite grows
 * each step until its x scale reaches 1.64, and then the wave destroys itself.
 */
using UnityEngine;

public class WaveShot : MonoBehaviour
{
    public GameObject sprite;
    public int leftRigth;
    // Start is called before the first frame update
    void Start()
    {
        if(leftRigth == 1)
        {
            sprite.GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            sprite.GetComponent<SpriteRenderer>().flipX = true;
        }
        sprite.GetComponent<SpriteRenderer>().color = new  Color(1, 1, 1, 0.6f);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(leftRigth==1)
            transform.Translate(Vector2.right/80);
        else
            transform.Translate(Vector2.left/80);
        // Below 0.5 the sprite grows evenly by 1% per step, for example from 0.4 to 0.404. After
        // that, x grows 0.1% and y grows 0.8%, so the wave stretches taller.
        if(sprite.transform.localScale.x < 0.5f){
            sprite.transform.localScale = new Vector3(sprite.transform.localScale.x * 1.01f,sprite.transform.localScale.y*1.01f);
        }else
        {
            sprite.transform.localScale = new Vector3(sprite.transform.localScale.x*1.001f,sprite.transform.localScale.y*1.008f);
        }
        if(sprite.transform.localScale.x >= 1.64f)
        {
            Destroy(gameObject);
        }
    }
}
