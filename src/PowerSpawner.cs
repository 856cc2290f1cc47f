/*
 * Spawns random power-up prefabs at random intervals relative to the camera and removes them once
 * they pass out of view. The Spawner coroutine starts in Start and loops forever. On normal
 * levels, and in phase one of rotational levels, a pickup appears fixedOffsetY above the camera at
 * a random x and falls at 5 units/s. After phase one it appears fixedOffsetX to the right at a
 * random y and moves left. Update reads phase1completed from the Level object every frame and
 * checks only the latest pickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject main_camera;
    [SerializeField]
    private GameObject[] powerups;
    [SerializeField]
    private float offsetminX;
    [SerializeField]
    private float offestmaxX;
    [SerializeField]
    private float fixedOffsetY;
    [SerializeField]
    private float offsetminY;
    [SerializeField]
    private float offestmaxY;

    [SerializeField]
    private float fixedOffsetX;
    
    /// <summary>
    /// Refreshed at each spawn, so Update's cutoff uses the camera position from spawn time.
    /// </summary>
    private Vector3 camPos;

    public float minDuration;
    public float maxDuration;

    /// <summary>
    /// Only the most recent pickup. Earlier ones lose this reference and are never destroyed here.
    /// </summary>
    GameObject powerUp;

    List<GameObject> powerUps;


    bool phase1completed;
    bool isRotationalLevel;
    // Start is called before the first frame update
    void Start()
    {
        // Read once here. phase1completed, by contrast, is read again every frame in Update.
        isRotationalLevel = GameObject.Find("Level").GetComponent<MyLevel>().isRotationalLevel;
        camPos = main_camera.transform.position;
        StartCoroutine(Spawner());
    }

    private IEnumerator Spawner()
    {
        while (true)
        {
            float offsetX = Random.Range(offsetminX, offestmaxX);
            float offsetY = Random.Range(offsetminY, offestmaxY);

            if (isRotationalLevel)
            {
                if (!phase1completed)
                {
                    // The wait comes before the spawn, so the first pickup appears only after a
                    // random delay.
                    yield return new WaitForSeconds(Random.Range(minDuration, maxDuration));

                    camPos = main_camera.transform.position;

                    powerUp = Instantiate(powerups[Random.Range(0, powerups.Length)], new Vector3(camPos.x + offsetX, camPos.y + fixedOffsetY, 0), Quaternion.identity);
                    // Each prefab in powerups must have a Rigidbody2D.
                    powerUp.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5f);
                }
                else
                {
                    yield return new WaitForSeconds(Random.Range(minDuration, maxDuration));

                    camPos = main_camera.transform.position;

                    powerUp = Instantiate(powerups[Random.Range(0, powerups.Length)], new Vector3(camPos.x + fixedOffsetX, camPos.y + offsetY, 0), Quaternion.identity);
                    powerUp.GetComponent<Rigidbody2D>().velocity = new Vector2(-5f, 0);
                }
            }
            else
            {
                yield return new WaitForSeconds(Random.Range(minDuration, maxDuration));

                camPos = main_camera.transform.position;

               
                 powerUp = Instantiate(powerups[Random.Range(0, powerups.Length)], new Vector3(camPos.x + offsetX, camPos.y + fixedOffsetY, 0), Quaternion.identity);
                powerUp.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5f);
                
            }
           
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        phase1completed = GameObject.Find("Level").GetComponent<MyLevel>().phase1completed;
        if (powerUp == null)
        {
            return;
        }
        if (isRotationalLevel)
        {
            if (!phase1completed)
            {
                // Mirrors the spawn offset. With camera y at 10 and fixedOffsetY at 8, a pickup
                // spawns at y 18 and is destroyed once it falls below 2.
                if (powerUp.transform.position.y < camPos.y - fixedOffsetY)
                {
                    Destroy(powerUp);
                    return;
                }
            }
            else
            {
                if (powerUp.transform.position.x < camPos.x - fixedOffsetX)
                {
                    Destroy(powerUp);
                    return;
                }
            }
        }
        else
        {
            if (powerUp.transform.position.y < camPos.y - fixedOffsetY)
            {
                Destroy(powerUp);
            }
        }
    }
}
