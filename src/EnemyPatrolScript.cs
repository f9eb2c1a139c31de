using UnityEngine;

/// <summary>
/// Trigger area around an enemy: the enemy chases the player while inside and resumes patrolling on
/// exit.
/// </summary>
public class EnemyPatrolScript : MonoBehaviour
{
    public EnemyScript enemy;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            // Passing the player sets stalker speed; the exit call passes null and restores patrol
            // speed.
            enemy.SetStalkerMode(true, collision.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            enemy.SetStalkerMode(false);
        }
    }
}
