/*
 * Boss attack driver. Start runs two coroutines at once: one fires Projectile volley patterns
 * downward from 5 units above the object's y, and the other spawns spinning eye beams. Before each
 * Instantiate, the code writes the prefab's direction, so each copy takes the direction set just
 * before it. Update looks up boss HP and player HP in the scene every frame and calls End once
 * either reaches 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotAttack : MonoBehaviour
{
    public Projectile prefab;
    [SerializeField]
    GameObject[] eyes;
    /// <summary>
    /// The right eye spins at +angularVelocity and the left at −angularVelocity, so the two beams
    /// mirror each other.
    /// </summary>
    public float angularVelocity;
    Coroutine boulonRoutine;
    Coroutine laserRoutine;
    /// <summary>
    /// Hold the latest beams so End can destroy them if the routine is stopped mid-wait.
    /// </summary>
    GameObject rightEye;
    GameObject leftEye;
    public int bossHP
    {
        get
        {
            return FindObjectOfType<Boss>().HP;
        }
    }
    public int playerHP
    {
        get
        {
            return GameObject.Find("Player").GetComponent<Player>().HP;
        }
    }

    // Start is called before the first frame update
    public void Start()
    {
        boulonRoutine = StartCoroutine(Boulon_action());

        laserRoutine = StartCoroutine(Laser_action());

    }

    /// <summary>
    /// Safe to call every frame: once the handles are nulled, repeated calls do nothing. The eye
    /// beams of a stopped laser routine go with it.
    /// </summary>
    public void End()
    {
        if (boulonRoutine != null)
            StopCoroutine(boulonRoutine);
       
        if (laserRoutine != null)
            StopCoroutine(laserRoutine);

        boulonRoutine = null;
        laserRoutine = null;
        if (rightEye != null)
            Destroy(rightEye);
        if (leftEye != null)
            Destroy(leftEye);
    }
    // Update is called once per frame
    public void Update()
    {
         if (bossHP <= 0 || playerHP <=0)
        {
            End();
        }
    }


    IEnumerator Laser_action()
    {
        // The first beam comes 6 s after Start.
        yield return new WaitForSeconds(6);
        while (true)
        {
            // Roll of -1, 0 or 1: both eyes at once, the right eye, or the left. Both eyes together
            // last 2.5 s instead of 5.
            int eyePos = Random.Range(-1, 2);
            if (eyePos == 0)
            {
                // These are fixed world positions, mirrored at x ±0.45, not offsets from this
                // object.
                Vector3 rightEyePosition = new Vector3(-0.45f, 11.36f, 0);
                rightEye = Instantiate(eyes[0], rightEyePosition, Quaternion.identity);
                rightEye.GetComponent<Rigidbody2D>().angularVelocity = angularVelocity;
                yield return new WaitForSeconds(5);
                Destroy(rightEye);
            }
            else
            if (eyePos == 1)
            {
                Vector3 leftEyePosition = new Vector3(0.45f, 11.36f, 0);
                leftEye = Instantiate(eyes[1], leftEyePosition, Quaternion.identity);
                leftEye.GetComponent<Rigidbody2D>().angularVelocity = -angularVelocity;
                yield return new WaitForSeconds(5);
                Destroy(leftEye);
            }
            else
            {
                Vector3 rightEyePosition = new Vector3(-0.45f, 11.36f, 0);
                rightEye = Instantiate(eyes[0], rightEyePosition, Quaternion.identity);
                rightEye.GetComponent<Rigidbody2D>().angularVelocity = angularVelocity;
                Vector3 leftEyePosition = new Vector3(0.45f, 11.36f, 0);
                leftEye = Instantiate(eyes[1], leftEyePosition, Quaternion.identity);
                leftEye.GetComponent<Rigidbody2D>().angularVelocity = -angularVelocity;
                yield return new WaitForSeconds(2.5f);
                Destroy(rightEye);
                Destroy(leftEye);
            }
            // A full cycle takes 9 s for a single eye and 6.5 s for both.
            yield return new WaitForSeconds(4);
        }
    }
    IEnumerator Boulon_action()
    {
        while (true)
        {
            // The integer Range excludes its upper bound, giving 0 to 4 with equal odds. A roll of
            // 0 spawns invaders instead of firing.
            int attack = Random.Range(0, 5);
            if (attack == 1)
            {
                // A three-shot fan: the outer shots lean 0.4 sideways per unit down, and the
                // middle one falls straight.
                Vector3 direction1 = new Vector3(-0.4f, -1f, 0f);
                // Only y follows the object. Shots are always centred on world x 0.
                Vector3 _position = Vector3.zero;
                _position.y = transform.position.y;
                Debug.Log(_position);
                Vector3 LeftUp = _position + new Vector3(-1f, 5f, 0f);
                Vector3 Up = _position + new Vector3(0f, 5f, 0f);
                Vector3 RightUp = _position + new Vector3(1f, 5f, 0f);
                prefab.direction = direction1.normalized;
                Instantiate(prefab, LeftUp, Quaternion.identity);

                Vector3 direction2 = new Vector3(0f, -1f, 0f);
                prefab.direction = direction2.normalized;
                Instantiate(prefab, Up, Quaternion.identity);

                Vector3 direction3 = new Vector3(0.4f, -1f, 0f);
                prefab.direction = direction3.normalized;
                Instantiate(prefab, RightUp, Quaternion.identity);
                Debug.Log("salve 1");
                yield return new WaitForSeconds(2.2f);
            }
            if (attack == 2)
            {
                Vector3 direction1 = new Vector3(-0.2f, -1f, 0f);
                Vector3 _position = Vector3.zero;
                _position.y = transform.position.y;
                Vector3 LL = _position + new Vector3(-1f, 5f, 0f);
                Vector3 RR = _position + new Vector3(1f, 5f, 0f);
                prefab.direction = direction1.normalized;
                Instantiate(prefab, LL, Quaternion.identity);

                Vector3 direction2 = new Vector3(0.2f, -1f, 0f);
                prefab.direction = direction2.normalized;
                Instantiate(prefab, RR, Quaternion.identity);
                Debug.Log("salve 2");
                yield return new WaitForSeconds(2.2f);
            }
            if (attack == 3)
            {
                // Five straight-down shots, 4 units apart, from x −8 to 8.
                Vector3 direction1 = new Vector3(0f, -1f, 0f);
                prefab.direction = direction1.normalized;
                Vector3 _position = Vector3.zero;
                _position.y = transform.position.y;


                Vector3 RR = _position + new Vector3(8f, 5f, 0f);
                Vector3 R = _position + new Vector3(4f, 5f, 0f);
                Vector3 middle = _position + new Vector3(0f, 5f, 0f);
                Vector3 L = _position + new Vector3(-4f, 5f, 0f);
                Vector3 LL = _position + new Vector3(-8f, 5f, 0f);





                
                    Instantiate(prefab, RR, Quaternion.identity);
                    Instantiate(prefab, R, Quaternion.identity);
                    Instantiate(prefab, middle, Quaternion.identity);
                    Instantiate(prefab, L, Quaternion.identity);
                    Instantiate(prefab, LL, Quaternion.identity);

                Debug.Log("salve 3");
                yield return new WaitForSeconds(2.2f);
            }
            if (attack == 4)
            {
                // A sweep of nine shots, 0.4 s apart, taking 3.6 s in all. Each spawns at x =
                // Sign(el), so −0.6 spawns at x −1 heading (−0.6, −1). The order is reversed half
                // the time.
                List<float> x = new List<float>() { -0.8f, -0.6f, -0.4f, -0.2f, 0f, 0.2f, 0.4f, 0.6f, 0.8f };

                int randomOrder = Random.Range(0, 2);
                Debug.Log("salve 4");
                if (randomOrder == 1)
                    x.Reverse();

                foreach (var el in x)
                {
                    Vector3 _position = Vector3.zero;
                    _position.y = transform.position.y;


                    Vector3 spawnPosition = _position + new Vector3(System.Math.Sign(el), 5f, 0f);
                    Vector3 laserDirection = new Vector3(el, -1f, 0f);
                    prefab.direction = laserDirection.normalized;
                    Instantiate(prefab, spawnPosition, Quaternion.identity);

                    yield return new WaitForSeconds(0.4f);
                }
            }
            if (attack == 0)
            {

                // Needs an object named Invaders with an Invaders component.
                GameObject.Find("Invaders").GetComponent<Invaders>().SpawnInvaders();
                yield return new WaitForSeconds(3.5f);
            }
            // Every pattern gets 2 s more, so pattern 1 spans 4.2 s in total and pattern 0 spans
            // 5.5 s.
            yield return new WaitForSeconds(2f);
        }
    }
}
