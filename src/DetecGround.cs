using UnityEngine;

public class DetecGround : MonoBehaviour
{
    public LayerMask layers;
    [HideInInspector] public bool grounded;

    // Start is called before the first frame update
    void Start()
    {
        grounded = false;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Grounded when anything on the chosen layers lies within 0.04 units of this object's
        // origin, checked each physics step.
        if(Physics2D.OverlapCircle(gameObject.transform.position, .04f, layers))
        {
            grounded = true;
        }else
        {
            grounded = false;
        }
    }
}
