/*
 * Runs a timed paw attack. After a startup wait, any frame that shows one of two named sprite
 * frames starts an attack if none is running. The attack places a warning mark 5 units below the
 * camera and blinks it, and on the first blink it launches a paw from off screen toward the mark,
 * either from the side or from above. Blink then clears the busy flag and destroys both objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class OursAttack : MonoBehaviour
{
    private int repeatBlink = 5;
    [SerializeField] GameObject pawAttack;
    [SerializeField] GameObject lateralAttack;
    [SerializeField] GameObject pawSpawn;
    [SerializeField] float pawSpeed;
    private Camera maincam;
    /// <summary>
    /// Shared by Update and Blink: Update sets the mark's position, then Blink moves x or y for the
    /// paw, and the next attack rewrites x and y before use.
    /// </summary>
    private Vector3 position;
    private GameObject ours;
    private GameObject mark;
    private GameObject paw;
    private bool isAttacking;
    private bool startAttack;
    /// <summary>
    /// Makes sure a paw's velocity is scaled only once per slowdown; it is cleared only when
    /// timeScale returns to exactly 1.
    /// </summary>
    private bool timeChanged;
    private int attackType;
    // Start is called before the first frame update
    void Start()
    {
        ours = gameObject;
        maincam = GameObject.Find("Main Camera").GetComponent<Camera>();
        StartCoroutine("Wait");
    }

    // Update is called once per frame
    void Update()
    {
        if (ours.GetComponent<SpriteRenderer>().sprite.name == "ours 2_1" || ours.GetComponent<SpriteRenderer>().sprite.name == "ours 2_4")
        {
            if (!isAttacking && startAttack)
            {
                // Values run from -1 to 4: -1 and 1 (2 chances in 6) are side attacks from the
                // left or the right, and 0, 2, 3 and 4 drop from above.
                attackType = Random.Range(-1, 5);
            
                position.y = maincam.transform.position.y - 5;
                position.z = 0;
                isAttacking = true;
                if (attackType == -1 || attackType == 1)
                {
                    position.x = attackType * 7;
                    mark = Instantiate(lateralAttack, position, Quaternion.identity);
                    // The blink count sets how long the mark lasts, 9 × 0.165 s, about 1.5 s at
                    // normal speed, versus 7 blinks for drops.
                    repeatBlink = 9;
                    StartCoroutine("Blink");
                }
                else
                {
                    position.x = Random.Range(-7f, 7f);
                    mark = Instantiate(pawAttack, position, Quaternion.identity);
                    repeatBlink = 7;
                    StartCoroutine("Blink");
                }
            }
        }
        
        //sabendo se o tempo do jogo mudou, podemos diminuit a velocidade das patas 
        if (Time.timeScale < 1f && timeChanged == false)
        {
            // Only a paw already in flight is scaled here; a paw spawned later takes timeScale
            // into its starting velocity in Blink.
            timeChanged = true;
            if (paw != null && paw.activeInHierarchy)
                paw.GetComponent<Rigidbody2D>().velocity =
                    paw.GetComponent<Rigidbody2D>().velocity * Time.timeScale;
        }

        if (Time.timeScale == 1f && timeChanged == true)
        {
            timeChanged = false;
        }
        
    }

    IEnumerator Blink()
    {
        for (int i = 0; i < repeatBlink; i++)
        {
            //O tempo em que a marca pisca diminui de acordo com a velocidade atual do jogo
            yield return new WaitForSeconds(.165f * (1f / Time.timeScale));
            mark.SetActive(!(mark.activeSelf));
            //logo que a marca desativa, faz a pata aparecer ao seu lado
            if (i == 0)
            {
                // The paw is spawned only on the first pass. A side paw starts at x ±20 on the
                // mark's side, is rotated -attackType × 90 degrees and moves inward, so attackType
                // 1 gives x 20 and an x velocity of -pawSpeed. A drop starts 16 units above the
                // mark and falls straight down.
                if (attackType == -1 || attackType == 1)
                {
                    position.x = attackType * 20;
                    paw = Instantiate(pawSpawn, position, Quaternion.Euler(0, 0, -attackType  * 90));
                    paw.GetComponent<Rigidbody2D>().velocity = new Vector2(-attackType * pawSpeed * Time.timeScale, 0);
                }
                else
                {
                    position.y = maincam.transform.position.y + 11;
                    paw = Instantiate(pawSpawn, position, Quaternion.identity);
                    paw.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -pawSpeed * Time.timeScale);
                }
            }
        }
        isAttacking = false;
        Destroy(mark);
        Destroy(paw);
    }

    // Hiding the dead boss stops Blink before it destroys its mark and paw, so they go here.
    void OnDisable()
    {
        if (mark != null)
            Destroy(mark);
        if (paw != null)
            Destroy(paw);
    }

    IEnumerator Wait()
    {
        // Startup delay divided by the time scale; startAttack gates every attack in Update.
        yield return new WaitForSeconds(6f * (1f / Time.timeScale));
        startAttack = true;
    }
}
