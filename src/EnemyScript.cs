/*
 * Moves an enemy sideways each fixed step by velocityX and reverses it every few seconds while
 * patrolling. SetStalkerMode is driven from outside and switches it to chasing a target. Wave
 * triggers are counted while they overlap. The enemy dies only if the count reached deathFrequency
 * exactly and then fell back to zero. Going past deathFrequency makes it immortal until every wave
 * has left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyScript : MonoBehaviour
{
    public int deathFrequency; //qtd de lasers pra matar esse aqui
    public int qtdWave; // qtd de lasers q ta pegando
    public GameObject enemy;
    bool checkWave;
    bool imortal;
    float tempo;
    int maxWaves;
    public float velocityY, velocityX = .005f, patrolVelocity = .001f, stalkerVelocity = .005f;
    public SpriteRenderer spriteRenderer;
    bool playerSpotted;
    bool stalkerMode;
    GameObject stalked;
    bool changingDirection;
    public Text qtdWaveShow;
    float waveExit;
    bool wasWave;

    // Start is called before the first frame update
    void Start()
    {
        velocityX = patrolVelocity;
        // The integer overload of Random.Range excludes its maximum, so the first turn comes after
        // 3 to 9 whole seconds.
        StartCoroutine(ChangeDirection(Random.Range(3,10)));
        StartCoroutine("PlayRoar");
    }

    // Update is called once per frame
    void Update()
    {
        // The text shows how many more overlapping waves are needed. It is written before the
        // clamp below.
        qtdWaveShow.text = (deathFrequency - qtdWave).ToString();
        if (qtdWave < 0)
        {
            qtdWave = 0;
        }
        // Example with deathFrequency 3: three overlapping waves set checkWave. A fourth clears
        // checkWave and sets imortal. When all four have left, imortal is cleared without a kill.
        if (qtdWave == deathFrequency && !imortal)
        {
            checkWave = true;
        }
        else if (qtdWave > deathFrequency)
        {
            checkWave = false;
            imortal = true;
        }
        // flipX is kept true exactly while moving left.
        if (velocityX < 0 && !spriteRenderer.flipX || velocityX > 0 && spriteRenderer.flipX)
        {
            spriteRenderer.flipX = !spriteRenderer.flipX;
        }

    }

    public void FixedUpdate()
    {
        if (stalkerMode)
        {
            if(stalked != null)
            {
                // The changingDirection flag stops more reversals from being queued while one
                // delayed reversal is still pending.
                if (!changingDirection)
                {
                    if (enemy.transform.position.x < stalked.transform.position.x && velocityX < 0)
                    {
                        changingDirection = true;
                        StartCoroutine(ChangeStalkerDirection(Random.Range(0.3f, 1f)));
                    }
                    else if (enemy.transform.position.x > stalked.transform.position.x && velocityX > 0)
                    {
                        changingDirection = true;
                        StartCoroutine(ChangeStalkerDirection(Random.Range(0.3f, 1f)));
                    }
                }
            }
        }

        enemy.transform.Translate(new Vector3(velocityX, velocityY));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Wave")
        {
            qtdWave += 1;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Wave")
        {
            wasWave = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "Wave")
        {
            qtdWave -= 1;
            Destroy(collision.gameObject);
            // The kill is checked only when the last wave leaves, so being hit at the right count
            // is not enough on its own.
            if(qtdWave == 0 && checkWave == true)
            {
                Destroy(enemy);
            }else if (qtdWave == 0 && checkWave == false)
            {
                imortal = false;
            }
        }
    }

    private IEnumerator PlayRoar()
    {
        gameObject.GetComponent<AudioSource>().Play();
        // The float overload picks a delay from 2 to 20 seconds. Restarting itself keeps the roar
        // repeating for as long as the object lives.
        yield return new WaitForSeconds(Random.Range(2f, 20f));
        gameObject.GetComponent<AudioSource>().mute = false;
        StartCoroutine("PlayRoar");
    }

    private IEnumerator ChangeDirection(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if(stalkerMode == false)
        {
            velocityX *= -1;
        }
        StartCoroutine(ChangeDirection(Random.Range(3, 10)));
    }

    private IEnumerator ChangeStalkerDirection(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        velocityX *= -1;
        changingDirection = false;
    }

    /// <summary>
    /// Both branches set a positive speed. In stalker mode, FixedUpdate then reverses toward the
    /// target if it is behind.
    /// </summary>
    public void SetStalkerMode(bool value, GameObject aStalked = null)
    {
        stalkerMode = value;
        if (aStalked != null)
        {
            stalked = aStalked;
            velocityX = stalkerVelocity;
        }
        else
        {
            velocityX = patrolVelocity;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Player"){
            
        }
    }
}
