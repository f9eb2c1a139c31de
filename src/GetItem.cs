using UnityEngine;

/// <summary>
/// The Item trigger handler has no effect.
/// </summary>
public class GetItem : MonoBehaviour
{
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
        if(collision.tag == "Item")
        {
           
        }
    }
}
