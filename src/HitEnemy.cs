using UnityEngine;

public class HitEnemy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Any physical contact with the player destroys it, which makes CameraLogic reload the level.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Player"){
            Destroy(collision.gameObject);
        }
    }
}
