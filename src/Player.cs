/*
 * Player ship controller. Each frame it reads input to move along one axis, fires lasers, and
 * reacts through trigger contacts to pickups and hazards. A new volley is refused until any laser
 * of the current one fires its destroyed callback, which clears _laserActive. All damage goes
 * through TakeDamage, which sends HP to UIManager and, once HP reaches zero, plays the game-over
 * tweens and reloads the scene after 5 s. Timed effects are undone by Invoke calls that name
 * private methods as strings, so renaming those methods silently breaks the timers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

public class Player : MonoBehaviour
{
    AudioSource audioSource;
    AudioClip shoot;
    AudioClip explosion;
    [SerializeField]
    GameObject shield;
    [SerializeField]
    GameObject slow;
    /// <summary>
    /// Set for 5 s by a LaserBuff pickup; while it is true, Shoot adds two angled lasers either
    /// side of the main one.
    /// </summary>
    bool triple_tire;
    /// <summary>
    /// Raised for 0.8 s after a hit, so overlapping or repeated triggers in that window cost
    /// nothing.
    /// </summary>
    public bool isInvincible;
    /// <summary>
    /// Shoot writes direction onto this prefab before each Instantiate, so each copy takes the
    /// direction set just before it was created.
    /// </summary>
    public Projectile laserPrefab;
    bool _laserActive;
    
    public UIManager UI;
    public int HP { get; set; } = 3;
    public int HPmax { get; set; } = 3;
    /// <summary>
    /// Time.timeScale used while the slow object is active.
    /// </summary>
    public float slowPercentage = 0.65f;

    public float speed = 1f;

    public bool isDead
    {
        get
        {
            return HP <= 0;
        }
    }

    public bool canShoot = true;

    public bool canMove = true;

    /// <summary>
    /// True: move along x with the Horizontal axis and fire up. False: move with the Vertical axis,
    /// clamp on y and fire along +x.
    /// </summary>
    public bool isHorizontal = true;
    // Start is called before the first frame update
    void Start()
    {
        // The zero-duration tweens hide the game-over visuals at once so TakeDamage can fade them
        // in. Objects named Logo, GameOver and GameOverText must exist in the scene.
        UI = FindObjectOfType(typeof(UIManager)) as UIManager;

            GameObject.Find("Logo").GetComponent<SpriteRenderer>().DOFade(0, 0f);

            GameObject.Find("GameOver").GetComponent<SpriteRenderer>().DOFade(0, 0f);

            GameObject.Find("GameOverText").transform.DOScale(0, 0f);
        
        audioSource = GetComponent<AudioSource>();
        shoot = Resources.Load<AudioClip>("shoot");
        explosion = Resources.Load<AudioClip>("explosion");
    }

    /// <summary>
    /// Seconds of reversed controls left. An Ink hit sets it to 2. It counts down by scaled
    /// deltaTime, so under a 0.65 slow it lasts about 3.1 real seconds.
    /// </summary>
    public float inverse_time;
    // Update is called once per frame
    void Update()
    {
        if (inverse_time>0)
            inverse_time -= Time.deltaTime;
        if (isHorizontal)
        {
            if (canMove)
            {
                // Movement happens only inside the band. A frame that steps past ±9 is corrected
                // on the next frame by snapping to the edge, and there is no input movement on
                // that frame.
                if (transform.position.x <= 9f && transform.position.x >= -9f)
                {
                    if (inverse_time <= 0)
                        transform.Translate(Vector3.right * Input.GetAxis("Horizontal") * speed * Time.deltaTime);
                    else
                    {
                        transform.Translate(-Vector3.right * Input.GetAxis("Horizontal") * speed * Time.deltaTime);
                    }
                }
                else
                    if (transform.position.x > 9f)
                    transform.position = new Vector3(9f, transform.position.y, transform.position.z);
                else
                    if (transform.position.x < -9f)
                    transform.position = new Vector3(-9f, transform.position.y, transform.position.z);
            }
        }
        else
        {
            if (canMove)
            {
                // Translate uses the ship's local axes, so the world direction of this move
                // depends on its rotation. The clamp checks world y from 0 to 14.
                if (transform.position.y <= 14f && transform.position.y >= 0f)
                {
                     if (inverse_time <= 0)
                        transform.Translate(-Vector3.right * Input.GetAxis("Vertical") * speed * Time.deltaTime);
                    else
                    {
                        transform.Translate(Vector3.right * Input.GetAxis("Vertical") * speed * Time.deltaTime);
                    }
                }
                else
                    if (transform.position.y > 14f)
                    transform.position = new Vector3(transform.position.x, 14f, transform.position.z);
                else
                    if (transform.position.y < 0f)
                    transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
            }
        }

        if(Input.GetKeyDown(KeyCode.Space) || (Input.GetMouseButtonDown(0)) || Input.GetButtonDown("Jump") || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2")  || Input.GetButtonDown("Fire3"))
        {
            Shoot();
        }

        // This runs every frame. The != 0 check leaves a timeScale of 0 set elsewhere untouched
        // instead of resetting it to 1.
        if (slow.activeInHierarchy)
        {
            Time.timeScale = slowPercentage;
        }
        else
        {
            if (Time.timeScale != 0)
                Time.timeScale = 1f;
        }
    }

    void Shoot()
    {
        if (!this.canShoot)
            return;

        if (!_laserActive)
        {

        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.clip = shoot;
        audioSource.Play();
        if (isHorizontal== false)
        {
            if (triple_tire)
            {
                // 0.364 is about tan 20°, so the side lasers leave 20° either side of the main
                // line. The sprite rotations of 70° and 110° match that.
                laserPrefab.direction = new Vector3(1f, -0.364f, 0f).normalized;
                var laser = Instantiate(laserPrefab, transform.position, Quaternion.Euler(0f, 0f, 70f));
                laser.destroyed += () => LaserDestroyed();

                laserPrefab.direction = new Vector3(1f, 0.364f, 0f).normalized;
                var other_laser = Instantiate(laserPrefab, transform.position, Quaternion.Euler(0f, 0f, 110f));
                other_laser.destroyed += () => LaserDestroyed();
            }
            laserPrefab.direction = Vector3.right;
            var _laser = Instantiate(laserPrefab, transform.position, Quaternion.Euler(0f, 0f, 90f));
            _laser.destroyed += () => LaserDestroyed();

            
        }
        else
        {
            if (triple_tire)
            {
                laserPrefab.direction = new Vector3(-0.364f, 1f, 0f).normalized;
                var laser = Instantiate(laserPrefab, transform.position, Quaternion.Euler(0f, 0f, 20f));
                laser.destroyed += () => LaserDestroyed();

                laserPrefab.direction = new Vector3(0.364f, 1f, 0f).normalized;
                var other_laser = Instantiate(laserPrefab, transform.position, Quaternion.Euler(0f, 0f, -20f));
                other_laser.destroyed += () => LaserDestroyed();
            }

            laserPrefab.direction = Vector3.up;
            var _laser = Instantiate(laserPrefab, transform.position, Quaternion.identity);
            _laser.destroyed += () => LaserDestroyed();
        }

            // Set after all copies exist. Whichever copy is destroyed first clears it, even for a
            // triple volley.
            _laserActive = true;
        }
    }

    void LaserDestroyed()
    {
        _laserActive = false;
    }

    public void TakeDamage(int damage)
    {
        HP-=damage;
        // A hit that takes HP below zero clamps it to 0. An exact 0 skips this block, but isDead
        // still catches it below.
        if (HP < 0){
            canMove = false;
            
            canShoot = false;

            HP = 0;
        }

        UI.UpdateHP(HP);
        if (isDead)
        {
            canMove = false;
            
            canShoot = false;

            audioSource.pitch = Random.Range(0.9f, 1.1f);
            audioSource.clip = explosion;
            audioSource.Play();

            UI.UpdateHighScore();

            GameObject.Find("Logo").GetComponent<SpriteRenderer>().DOFade(1, .5f);

            GameObject.Find("GameOver").GetComponent<SpriteRenderer>().DOFade(1, .5f);

            GameObject.Find("GameOverText").transform.DOScale(1, .5f);

            // Shrinks the ship away during the 5 s before the scene reloads.
            transform.DOScale(0, .5f);

            Invoke("DelayRestart", 5);

        }
    }
    void ChangeColour()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255);
    }
    public void DelayRestart()
    {
        // Reloading the active scene resets all state, including Time.timeScale values set here.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void triple_tireOff()
    {
        triple_tire = false;
    }

    void slowOff()
    {
        slow.SetActive(false);
        Time.timeScale = 1;
    }
    void NotInvincible()
    {
        this.isInvincible = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("ShieldBuff"))
        {
            shield.SetActive(true);
            Destroy(other.gameObject);
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("LaserBuff"))
        {
            triple_tire = true;
            Invoke("triple_tireOff", 5);
            Destroy(other.gameObject);
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("SlowBuff"))
        {
            slow.SetActive(true);
            // If timeScale is 1 at pickup, the delay is 3 scaled seconds. Update then drops
            // timeScale to slowPercentage, so at 0.65 the slow lasts about 4.6 real seconds.
            Invoke("slowOff", 3f/Time.timeScale);
            Destroy(other.gameObject);
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Ink"))
        {
            // An active shield absorbs the ink and is used up, so the controls are not reversed.
            if (shield.activeSelf)
            {
                shield.SetActive(false);
                return;
            }
             
            inverse_time = 2f;

            gameObject.GetComponent<SpriteRenderer>().color = new Color(130, 0, 130);
            Invoke("ChangeColour", 2f);
        }

        // The 0.8 s invincibility starts even when the shield takes the hit.
        if (other.gameObject.layer == LayerMask.NameToLayer("Invader") || other.gameObject.layer == LayerMask.NameToLayer("Missile") || other.gameObject.layer == LayerMask.NameToLayer("Boss") || other.gameObject.layer == LayerMask.NameToLayer("BossMissile") || other.gameObject.layer == LayerMask.NameToLayer("PawSpawn"))
        {
            if (!isInvincible)
            {

                isInvincible = true;
                Invoke("NotInvincible", 0.8f);
                if (shield.activeSelf)
                {
                    shield.SetActive(false);
                }
                else
                {
                    TakeDamage(1);

                    gameObject.GetComponent<SpriteRenderer>().color = new Color(229, 0, 0);
                    Invoke("ChangeColour", 0.15f);
                }
            }
        }
       
    }
}
