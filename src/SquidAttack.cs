/*
 * Runs a squid boss's two attack patterns as independent coroutines started together in Start: one
 * fires volleys of ink projectiles from above the boss, the other swings a tentacle on either
 * side. Both loops wait 7 seconds, then repeat forever, picking a pattern at random each cycle.
 * Update polls the HP of the object named Player and of the first Boss found. Once either is at
 * zero or below, it stops both loops and removes any tentacle still on screen, which is why the
 * current tentacle is kept in a shared field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SquidAttack : MonoBehaviour
{
    // Référence au préfabriqué d'encre
    public Projectile ink_prefab;

    public GameObject left_tentacle;
    public GameObject right_tentacle;

    /// <summary>
    /// Angular velocities for a tentacle swing: v1 for the first 0.6 s and v2 for the next 1.5 s,
    /// negated for the right tentacle so the two sides swing mirrored.
    /// </summary>
    public float v1;
    public float v2;

    private Coroutine ink_routine;
    private Coroutine tentacle_routine;
    /// <summary>
    /// Holds the most recent tentacle so Update can destroy it if the fight ends mid-swing.
    /// </summary>
    private GameObject Tentacle;

    /// <summary>
    /// Looked up by name on every read, which happens each frame from Update; requires an object
    /// named Player that carries a Player component.
    /// </summary>
    private int playerHP
    {
        get
        {
            return GameObject.Find("Player").GetComponent<Player>().HP;
        }
    }

    private int bossHP
    {
        get
        {
            return FindObjectOfType<Boss>().HP;
        }
    }

    
    // Start is called before the first frame update
    public void Start() {
        // The handles are kept so Update can stop exactly these two coroutines.
        ink_routine = StartCoroutine(Ink_volleys());
        tentacle_routine = StartCoroutine(Tentacle_strikes());
    }

    // Update is called once per frame
    public void Update() {
        // Runs every frame once HP hits zero, so StopCoroutine is called repeatedly on loops that
        // have already stopped. The tentacle of a stopped swing goes with it.
        if (playerHP <= 0 || bossHP <= 0) {
            StopCoroutine(ink_routine);
            StopCoroutine(tentacle_routine);
            if (Tentacle != null)
                Destroy(Tentacle);
        }
    }

    // Attaque avec encre
    private IEnumerator Ink_volleys() {
        yield return new WaitForSeconds(7);
        while(true) {
            // Integer Random.Range excludes the upper bound, so n is 1 to 4 with equal chance, and
            // exactly one of the four branches runs each cycle.
            int n = Random.Range(1,5);
            
            // Trois encres de suite
            if (n == 1) {
                // Spawn points sit 3 units above the boss; the side shots lean 0.35 outward per
                // unit down, and their Z rotations of -20 and 20 degrees tilt the sprites to
                // match.
                Vector2 direction_left = new Vector2(-0.35f, -1f);
                Vector3 position = transform.position;
                Vector3 position_offset_left = position + new Vector3(-1f,3f,0f);
                Vector3 position_offset_right = position + new Vector3(1f,3f,0f);
                Vector3 position_offset_center = position + new Vector3(0f,3f,0f);

                // Encre à gauche
                ink_prefab.direction = direction_left.normalized; // Assigner la direction
                // The direction is written on the prefab reference just before each Instantiate,
                // so each assignment has to come before its own spawn call.
                Instantiate(ink_prefab, position_offset_left, Quaternion.Euler(0, 0, -20));

                // Encre à droite
                Vector2 direction_right = new Vector2(0.35f, -1f);
                ink_prefab.direction = direction_right.normalized; // Assigner la direction
                Instantiate(ink_prefab, position_offset_right, Quaternion.Euler(0, 0, 20));

                // Encre au centre
                ink_prefab.direction = Vector2.down;
                Instantiate(ink_prefab, position_offset_center, Quaternion.Euler(0,0,0));

                // Each of the first three patterns ends with a 2 s pause before the next draw.
                yield return new WaitForSeconds(2);
            }

            // Deux encres de suite
            if (n == 2) {
                // Same layout as the three-shot volley, but with a narrower 0.15 lean and no
                // centre shot.
                Vector2 direction_left = new Vector2(-0.15f, -1f);
                Vector3 position = transform.position;
                Vector3 position_offset_left = position + new Vector3(-1f,3f,0f);
                Vector3 position_offset_right = position + new Vector3(1f,3f,0f);

                // Encre à gauche
                ink_prefab.direction = direction_left.normalized; // Assigner la direction
                Instantiate(ink_prefab, position_offset_left, Quaternion.Euler(0, 0, -20));

                // Encre à droite
                Vector2 direction_right = new Vector2(0.15f, -1f);
                ink_prefab.direction = direction_right.normalized; // Assigner la direction
                Instantiate(ink_prefab, position_offset_right, Quaternion.Euler(0, 0, 20));

                yield return new WaitForSeconds(2);
            }

            // Encre au centre et sur les cotes
            if (n == 3) {
                ink_prefab.direction = Vector2.down;
                Vector3 position = transform.position;
                // Three straight-down shots spread 8 units wide, from 4 units left to 4 units
                // right of the boss.
                Vector3 position_offset_left = position + new Vector3(-4f,3f,0f);
                Vector3 position_offset_right = position + new Vector3(4f,3f,0f);
                Vector3 position_offset_center = position + new Vector3(0f,3f,0f);

                Instantiate(ink_prefab, position_offset_left, Quaternion.Euler(0,0,0));
                Instantiate(ink_prefab, position_offset_right, Quaternion.Euler(0,0,0));
                Instantiate(ink_prefab, position_offset_center, Quaternion.Euler(0,0,0));
                yield return new WaitForSeconds(2);
            }

            // 5 encres rapides en forme d'eventail
            if (n == 4) {
                List<float> directions_x = new List<float>() { -0.35f, -0.15f, 0f, 0.15f, 0.35f };
                // Half the time the fan sweeps right to left instead of left to right.
                if (Random.Range(0,2) == 1) {
                    directions_x.Reverse();
                }
                foreach (float direction_x in directions_x) {
                    // Calculer la direction de l'encre
                    Vector3 position = transform.position;
                    // Mathf.Sign returns 1 for 0, so the centre shot spawns from the right offset.
                    // For -0.35, the spawn point is 1 unit left and the Z rotation is -35 degrees.
                    Vector3 position_offset = position + new Vector3(Mathf.Sign(direction_x),3f,0f);
                    Vector2 direction = new Vector2(direction_x, -1f);
                    // Attribuer la direction à l'encre
                    ink_prefab.direction = direction.normalized;
                    // Lance l'encre
                    Instantiate(ink_prefab, position_offset, Quaternion.Euler(0, 0, 0 + direction_x*100));
                    // Shots are 0.65 s apart, so a fan takes 3.25 s in all.
                    yield return new WaitForSeconds(0.65f);
                }
                yield return new WaitForSeconds(0);
            }
        }
    }

    // Attaque avec tentacule
    private IEnumerator Tentacle_strikes() {
        yield return new WaitForSeconds(7);
        while(true) {
            // n is 1 or 2, choosing the left or right tentacle with equal chance.
            int n = Random.Range(1,3);
            
            // Tentacule gauche
            if (n == 1) {
                Vector3 position_offset_left = transform.position + new Vector3(-4f,0f,0f);
                // The left tentacle starts 4 units left of the boss, rotated -90 degrees. It lives
                // for 2.1 s, and the next swing begins 0.5 s after it is destroyed.
                Tentacle = Instantiate(left_tentacle, position_offset_left, Quaternion.Euler(0,0,-90));
                Tentacle.GetComponent<Rigidbody2D>().angularVelocity = v1;
                yield return new WaitForSeconds(0.6f);
                Tentacle.GetComponent<Rigidbody2D>().angularVelocity = v2;
                yield return new WaitForSeconds(1.5f);
                Destroy(Tentacle);
                yield return new WaitForSeconds(0.5f);
            }

            if (n == 2) {
                Vector3 position_offset_right = transform.position + new Vector3(4f,0f,0f);
                // Mirror of the left swing: rotated +90 degrees, 4 units right of the boss, with
                // both velocities negated.
                Tentacle = Instantiate(right_tentacle, position_offset_right, Quaternion.Euler(0,0,90));
                Tentacle.GetComponent<Rigidbody2D>().angularVelocity = -v1;
                yield return new WaitForSeconds(0.6f);
                Tentacle.GetComponent<Rigidbody2D>().angularVelocity = -v2;
                yield return new WaitForSeconds(1.5f);
                Destroy(Tentacle);
                yield return new WaitForSeconds(0.5f);
            }
        }
    }


    
}
