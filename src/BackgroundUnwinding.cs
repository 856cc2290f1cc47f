/*
 * Drives a level-select screen by sliding this object sideways with the horizontal input axis and
 * mapping its X position to one of five numbers and five boss figures. Start looks up the ten
 * scene objects by name and stores them in two parallel lists whose order matches the five bands.
 * Each Update moves and clamps the object, picks the band, recolours the numbers and sets which
 * boss animates. On a confirm press it then loads the level scene tied to the selected number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement; 

public class BackgroundUnwinding : MonoBehaviour
{
    private float startPosition = 21.9f; // Position de départ sur l'axe X
    private float endPosition = -8.5f;  // Position d'arrivée sur l'axe X
    
    private GameObject chiffre1;
    private GameObject chiffre2;
    private GameObject chiffre3;
    private GameObject chiffre4;
    private GameObject chiffre5;

    /// <summary>
    /// Index i of this list and of bosses pair up, so number i goes with boss i;
    /// displayChangeChiffre walks both lists to reset every entry that is not selected.
    /// </summary>
    private List<GameObject> chiffres = new List<GameObject>();

    private GameObject vieux;
    private GameObject ours;
    private GameObject poulpe;
    private GameObject robot;
    private GameObject freddy;

    private List<GameObject> bosses = new List<GameObject>();

    private GameObject currentChiffre;

    private GameObject currentBoss;

    void Start()
    {
        // Start snaps the object to 21.9, which is at least 19.25, so at launch the first band is
        // selected: number 1 with the first boss.
        transform.position = new Vector3(startPosition,transform.position.y,transform.position.z);
        // GameObject.Find only returns active objects with exactly these names, so each name must
        // match an active scene object; a missing one leaves null in the lists, and
        // displayChangeChiffre fails when it reaches that entry.
        chiffre1 = GameObject.Find("chiffre1") ;
        chiffre2 = GameObject.Find("chiffre2");
        chiffre3 = GameObject.Find("chiffre3");
        chiffre4 = GameObject.Find("chiffre4");
        chiffre5 = GameObject.Find("chiffre5");

        chiffres.Add(chiffre1);
        chiffres.Add(chiffre2);
        chiffres.Add(chiffre3);
        chiffres.Add(chiffre4);
        chiffres.Add(chiffre5);

        currentChiffre = chiffre1;

        vieux = GameObject.Find("vieux") ;
        ours = GameObject.Find("ours");
        poulpe = GameObject.Find("poulpe");
        robot = GameObject.Find("robot");
        freddy = GameObject.Find("freddy");

        bosses.Add(vieux);
        bosses.Add(ours);
        bosses.Add(poulpe);
        bosses.Add(robot);
        bosses.Add(freddy);

        currentBoss = vieux;
    }

    void Update()
    {
        // The input is negated, so pushing right moves the object toward negative X; at full tilt
        // it travels 20 units per second, which crosses one 8-unit band in 0.4 s.
        transform.Translate(- Vector3.right * Input.GetAxis("Horizontal") * 20 * Time.deltaTime);
        
        // Clamping after the move keeps X inside [-8.5, 21.9], so the band checks below always
        // land in one of the five bands.
        if (transform.position.x < endPosition)
        {
            transform.position = new Vector3(endPosition,transform.position.y,transform.position.z);
        }
        if (transform.position.x > startPosition)
        {
            transform.position = new Vector3(startPosition,transform.position.y,transform.position.z);
        }

        // Bands are 8 units wide, with edges at 19.25, 11.25, 3.25 and -5.25. For example, X = 0
        // is below 3.25 and at least -5.25, so number 4 and the robot are selected.
        if (transform.position.x >= 19.25f) {
            currentChiffre = chiffre1;
            currentBoss = vieux;
        }
        else if (transform.position.x < 19.25f && transform.position.x >= 11.25f) {
            currentChiffre = chiffre2;
            currentBoss = ours;
        }
        else if (transform.position.x < 11.25f && transform.position.x >= 3.25f) {
            currentChiffre = chiffre3;
            currentBoss = poulpe;
        }
        else if (transform.position.x < 3.25f && transform.position.x >= -5.25f) {
            currentChiffre = chiffre4;
            currentBoss = robot;
        }
        else if (transform.position.x < -5.25f) {
            currentChiffre = chiffre5;
            currentBoss = freddy;
        }
        
        // Runs every frame, so the colour tweens and animation flags are reissued even when the
        // selection has not changed.
        displayChangeChiffre(currentChiffre, currentBoss);


        // Fire1, Return or Space confirm the choice; the scene is picked from the selected number
        // reference rather than from X, so it matches what was highlighted this frame.
        if (Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
        {
            if (currentChiffre == chiffre1) {
                StartCoroutine(DelayedLoadScene("1_OldMan"));
            }
            else if (currentChiffre == chiffre2) {
                StartCoroutine(DelayedLoadScene("2_OrangeBear"));
            }
            else if (currentChiffre == chiffre3) {
                StartCoroutine(DelayedLoadScene("3_Squid"));
            }
            else if (currentChiffre == chiffre4) {
                StartCoroutine(DelayedLoadScene("4_Robot"));
            }
            else if (currentChiffre == chiffre5) {
                StartCoroutine(DelayedLoadScene("5_Freddy"));
            }
        }
    }

    /// <summary>
    /// Waits one frame before SceneManager.LoadScene, so the load starts after the current Update
    /// has finished.
    /// </summary>
    IEnumerator DelayedLoadScene(string scene) {
        yield return null; 
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Over 0.3 s, DOTween fades the selected number to red and the others to white; only the
    /// selected boss keeps isAnimated true.
    /// </summary>
    private void displayChangeChiffre(GameObject currentChiffre, GameObject currentBoss) {
        currentChiffre.GetComponent<TextMeshPro>().DOColor(new Color(1,0,0,1), 0.3f); // Rouge
        currentBoss.GetComponent<Animated>().isAnimated = true;
        
        foreach(GameObject chiffre in chiffres){
            if(chiffre != currentChiffre){
                chiffre.GetComponent<TextMeshPro>().DOColor(new Color(1,1,1,1), 0.3f); // Blanc
            }
        }

        foreach(GameObject boss in bosses){
            if(boss != currentBoss){
                boss.GetComponent<Animated>().isAnimated = false;
            }
        }
    }
}
