/*
 * Runs a boss's attack loop as a single coroutine. After a 7 s delay it repeatedly picks one of
 * four shooting moves at random, until Update sees the boss's or the player's HP at zero or below
 * and stops it. Every move spawns clones of a single Projectile prefab, assigning that prefab's
 * direction right before each Instantiate call, so each assignment has to stay next to its spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OldManAttack : MonoBehaviour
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
    /// <summary>
    /// Kept so end stops only this coroutine; if Start has not run, it is null and end does
    /// nothing.
    /// </summary>
    Coroutine attack;

    public void Start ()
    {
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
        yield return new WaitForSeconds(7f);

        while (true)
        {
            // Range(1, 5) excludes 5, so moves 1 to 4 are chosen with equal odds.
            int i = Random.Range(1, 5);

            if (i == 1)    //forward
            {
                Vector3 direction = new Vector3(-1.0f, -0.25f, 0.0f);
                Vector3 bossPosition = transform.position;

                // Fan of three shots from beside the boss: the lower one tilts down, the upper one
                // tilts up, and the centre one goes straight left, rotated 290, 250 and 270
                // degrees.
                Vector3 pos = bossPosition + new Vector3(1.5f, -1.0f, 0.0f);
                Vector3 pos2 = bossPosition + new Vector3(1.5f, 1.0f, 0.0f);
                Vector3 pos3 = bossPosition + new Vector3(1.5f, 0.0f, 0.0f);

                prefab.direction = direction.normalized;
                Instantiate(prefab, pos, Quaternion.Euler(0, 0, 290f));

                direction = new Vector3(-1.0f, 0.25f, 0.0f);
                prefab.direction = direction.normalized;
                Instantiate(prefab, pos2, Quaternion.Euler(0, 0, 250f));

                prefab.direction = Vector3.left;
                Instantiate(prefab, pos3, Quaternion.Euler(0, 0, 270f));

                yield return new WaitForSeconds(2.2f);
            }
            if (i == 2)
            {
                // Two-shot variant with a shallower spread: a slope of 0.1 instead of 0.25,
                // starting 1 unit to the side instead of 1.5.
                Vector3 direction = new Vector3(-1.0f, -0.1f, 0.0f);
                Vector3 bossPosition = transform.position;

                Vector3 pos = bossPosition + new Vector3(1.0f, -1.0f, 0.0f);
                Vector3 pos2 = bossPosition + new Vector3(1.0f, 1.0f, 0.0f);

                prefab.direction = direction.normalized;
                Instantiate(prefab, pos, Quaternion.Euler(0, 0, 290f));

                direction = new Vector3(-1.0f, 0.1f, 0.0f);
                prefab.direction = direction.normalized;
                Instantiate(prefab, pos2, Quaternion.Euler(0, 0, 250f));

                yield return new WaitForSeconds(2.2f);
            }
            if (i == 3)    //targeted
            {
                Vector3 direction = Vector3.left;
                prefab.direction = direction.normalized;
                Vector3 bossPosition = transform.position;

                // Three parallel shots heading left, from 4 units above the boss, level with it,
                // and 4 units below.
                Vector3 pos = bossPosition + new Vector3(2.0f, 4.0f, 0.0f);
                Vector3 pos2 = bossPosition + new Vector3(2.0f, -4.0f, 0.0f);
                Vector3 pos3 = bossPosition + new Vector3(2.0f, 0.0f, 0.0f);


                Instantiate(prefab, pos, Quaternion.Euler(0, 0, 270));
                Instantiate(prefab, pos2, Quaternion.Euler(0, 0, 270));
                Instantiate(prefab, pos3, Quaternion.Euler(0, 0, 270));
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

                if (Random.Range(0, 2) == 1)
                    list.Reverse();

                foreach (float e in list)
                {

                    // The offset is 1 unit down for a negative e, none for 0 and 1 unit up for a
                    // positive e. The rotation 270 - e*100 runs from 295 at e = -0.25 to 245 at e
                    // = 0.25.
                    Vector3 pos = transform.position + new Vector3(1.0f, System.Math.Sign(e), 0.0f);

                    Vector3 direction = new Vector3(-1.0f, e, 0.0f);
                    prefab.direction = direction.normalized;
                    Instantiate(prefab, pos, Quaternion.Euler(0, 0, 270 - (e * 100)));

                    // Five shots 0.9 s apart; the next move begins right after the last wait.
                    yield return new WaitForSeconds(0.9f);
                }
            }
        }
    }
}
