/*
 * Tracks a boss's hit points, passes their fraction to the BossHealthBar on the object named
 * "Health" every frame, and scores hits. Trigger contacts from the Laser or Player layers call
 * TakeDamage with 1 and set a flash colour on the sprite, which ChangeColour resets 0.15 seconds
 * later.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    public int HP = 30;
    [SerializeField] private int HP_max = 30;
    private AudioSource audioSource;
    private AudioClip explosion;
    [SerializeField] private BossHealthBar bossHealthBar;
  
    public float percentHP
    {
        get
        {
            // The cast avoids integer division, so HP 15 of HP_max 30 gives 0.5; at or below zero
            // HP the result is zero or negative.
            return (float)HP / HP_max;
        }
    }
    public bool isDead
    {
        get
        {
            return HP <= 0;
        }
    }  


    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void Awake()
    {
        // Awake runs before the first Update, so the bar is found before Update writes to it, and
        // it replaces any value set in the inspector.
        bossHealthBar = GameObject.Find("Health").GetComponent<BossHealthBar>();
    }

    public void Update()
    {
        bossHealthBar.percentHP = percentHP;
    }

    public void TakeDamage(int damage)
    {
        // A dead boss takes no more hits. Each hit scores 50; the hit that leaves HP at or below zero
        // also plays the sound and adds 500.
        if (isDead)
            return;
        HP -= damage;
        FindObjectOfType<UIManager>().AddScore(50);
        if (HP <= 0)
        {
            audioSource.Play();
            FindObjectOfType<UIManager>().AddScore(500);


        }
    }

    private void ChangeColour()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        
        if (other.gameObject.layer == LayerMask.NameToLayer("Laser") || other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            TakeDamage(1);
            gameObject.GetComponent<SpriteRenderer>().color = new Color(229f, 0f, 0f);
            Invoke("ChangeColour", .15f);
        }
    }
}
