/*
 * Runs a boss's attack pattern as a single coroutine started in Start. After an opening delay it
 * spawns a small invader wave through the Invaders component found in the scene, then loops
 * forever, picking one of five moves at random on each pass. Every shooting move spawns clones of
 * one shared Projectile prefab and writes that prefab's direction immediately before each
 * Instantiate call. Update polls boss and player HP every frame and stops the coroutine once
 * either is zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossFinalAttack : MonoBehaviour
{
    public int bossHP
    {
        get { return FindObjectOfType<Boss>().HP; }
    }
    public int playerHP
    {
        get { return FindObjectOfType<Player>().HP; }
    }

    public Projectile prefab;
    Invaders invaders;
    /// <summary>
    /// Handle returned by StartCoroutine, kept so end stops only this coroutine; it stays null
    /// until Start runs, and end checks for that.
    /// </summary>
    Coroutine attack;

    public void Start ()
    {
        invaders = GameObject.Find("Invaders").GetComponent<Invaders>();
        attack = StartCoroutine(boss_actions());
    }

    public void end ()
    {
        if (attack != null)
            StopCoroutine(attack);
    }

    public void Update()
    {
        if (bossHP <= 0 || playerHP <= 0)
            end();
    }

    IEnumerator boss_actions ()
    {
        // Integer Random.Range excludes its upper bound, so rows is 1 or 2 and columns is 1 to 4,
        // giving an opening wave of 1 to 8 invaders.
        yield return new WaitForSeconds(8.5f);
        invaders.rows = Random.Range(1, 3);
        invaders.columns = Random.Range(1, 5);
        invaders.SpawnInvaders();
        yield return new WaitForSeconds(5f);

        while (true)
        {
            // Range(1, 6) yields 1 to 5, so each move, including the extra invader wave, has a
            // one-in-five chance per pass.
            int i = Random.Range(1, 6);

            if (i == 1)    //forward
            {
                Vector3 direction = new Vector3(-1.0f, -0.25f, 0.0f);
                Vector3 bossPosition = transform.position;

                // Three shots start just right of the boss: the lower one angles down, the upper
                // one angles up, and the middle one flies straight left.
                Vector3 pos = bossPosition + new Vector3(1.5f, -1.0f, 0.0f);
                Vector3 pos2 = bossPosition + new Vector3(1.5f, 1.0f, 0.0f);
                Vector3 pos3 = bossPosition + new Vector3(1.5f, 0.0f, 0.0f);

                prefab.direction = direction.normalized;
                Instantiate(prefab, pos, Quaternion.Euler(0, 0, 330f));

                direction = new Vector3(-1.0f, 0.25f, 0.0f);
                prefab.direction = direction.normalized;
                Instantiate(prefab, pos2, Quaternion.Euler(0, 0, 290f));

                prefab.direction = Vector3.left;
                Instantiate(prefab, pos3, Quaternion.Euler(0, 0, 310f));

                yield return new WaitForSeconds(2.2f);
            }
            if (i == 2)
            {
                Vector3 direction = new Vector3(-1.0f, -0.1f, 0.0f);
                Vector3 bossPosition = transform.position;

                Vector3 pos = bossPosition + new Vector3(1.0f, -1.0f, 0.0f);
                Vector3 pos2 = bossPosition + new Vector3(1.0f, 1.0f, 0.0f);

                prefab.direction = direction.normalized;
                Instantiate(prefab, pos, Quaternion.Euler(0, 0, 330f));

                direction = new Vector3(-1.0f, 0.1f, 0.0f);
                prefab.direction = direction.normalized;
                Instantiate(prefab, pos2, Quaternion.Euler(0, 0, 290f));

                yield return new WaitForSeconds(2.2f);
            }
            if (i == 3)    //targeted
            {
                Vector3 direction = Vector3.left;
                prefab.direction = direction.normalized;
                Vector3 bossPosition = transform.position;

                // Three parallel shots heading left, spaced 4 units apart vertically around the
                // boss.
                Vector3 pos = bossPosition + new Vector3(2.0f, 4.0f, 0.0f);
                Vector3 pos2 = bossPosition + new Vector3(2.0f, -4.0f, 0.0f);
                Vector3 pos3 = bossPosition + new Vector3(2.0f, 0.0f, 0.0f);


                Instantiate(prefab, pos, Quaternion.Euler(0, 0, 310));
                Instantiate(prefab, pos2, Quaternion.Euler(0, 0, 310));
                Instantiate(prefab, pos3, Quaternion.Euler(0, 0, 310));
                yield return new WaitForSeconds(2.2f);
            }
            if (i == 4) //scatter
            {
                List<float> list = new List<float>();
                list.Add(-0.25f);
                list.Add(-0.10f);
                list.Add(0f);
                list.Add(0.10f);
                list.Add(0.25f);

                // Range(0, 2) returns 0 or 1, so half the time the fan is fired in reverse order.
                if (Random.Range(0, 2) == 1)
                    list.Reverse();

                foreach (float e in list)
                {

                    // Sign(e) places the two downward shots one unit below the boss, the straight
                    // shot level with it and the two upward shots one unit above. The tilt is 310
                    // - e*100, so e = -0.25 gives 335 degrees and e = 0.25 gives 285.
                    Vector3 pos = transform.position + new Vector3(1.0f, System.Math.Sign(e), 0.0f);

                    Vector3 direction = new Vector3(-1.0f, e, 0.0f);
                    prefab.direction = direction.normalized;
                    Instantiate(prefab, pos, Quaternion.Euler(0, 0, 310 - (e * 100)));

                    // Five 0.9 s waits make this move last 4.5 s, and the next move starts right
                    // after the last one.
                    yield return new WaitForSeconds(0.9f);
                }
            }

            if (i == 5) {
            // Spawns another wave of 1 to 8 invaders, which SpawnInvaders adds to the Invaders
            // spawn total.
            invaders.rows = Random.Range(1, 3);
            invaders.columns = Random.Range(1, 5);
            invaders.SpawnInvaders();
            yield return new WaitForSeconds(3.5f);
            }
        }
    }
}
