/*
 * Tracks an invader's hit points and scores hits. Laser or Player trigger contacts deal 1 and set
 * a flash colour on the sprite, while contact with an object named KillInvader deals 100 and kills
 * it without scoring. On death it plays its sound at a random pitch, raises killed, and destroys
 * itself 0.1 seconds later.
 */
using UnityEngine;

public class Invader : MonoBehaviour
{
    public int HP = 1;
    private AudioSource audioSource;
    private AudioClip invaderkilled;

    public System.Action killed;

    public bool isDead
    {
        get
        {
            return HP <= 0;
        }
    }

    // In Awake, not Start: a shot can meet an invader in the frame it comes in, before its Start.
    public void Awake()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void TakeDamage(int damage)
    {
        // A dead invader takes no more hits, so killed fires once.
        if (isDead)
            return;
        HP -= damage;
        // Damage of exactly 100 marks the KillInvader case, so neither the 10 per hit nor the 30
        // kill bonus is added; a shot that kills an invader with HP 1 adds 10 and then 30.
        if (damage != 100)
        {
            FindObjectOfType<UIManager>().AddScore(10);
        }
        if (HP <= 0)
        {
            audioSource.pitch = Random.Range(0.8f, 1.2f);
            audioSource.Play();
            killed?.Invoke();
            Invoke("destroy", .1f);
            if (damage != 100)
            {
                FindObjectOfType<UIManager>().AddScore(30);
            }
                
           
        }
    }

    private void destroy()
    {
        Destroy(gameObject);
    }

    private void ChangeColour()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(255f,255f,255f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Laser") || other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            TakeDamage(1);
            gameObject.GetComponent<SpriteRenderer>().color = new Color(229f, 0f, 0f);
            Invoke("ChangeColour", .15f);
        } 
        if (other.gameObject.name == "KillInvader")
        {
            TakeDamage(100);
        }
    }
}
