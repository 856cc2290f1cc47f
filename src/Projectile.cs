/*
 * Moves straight along direction at speed each frame. On any trigger contact it fires destroyed,
 * then destroys itself unless the other object is on the Shield layer.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public bool ennemy = true;
    public Vector3 direction;
    public float speed;

    public System.Action destroyed;
    void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        destroyed?.Invoke();
        if (other.gameObject.layer != LayerMask.NameToLayer("Shield"))
        {
            Destroy(this.gameObject);
        }
    }
}
