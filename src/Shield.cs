/*
 * Destroys any object on the Invader, Missile or BossMissile layers that enters its trigger.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Invader") || collision.gameObject.layer == LayerMask.NameToLayer("Missile") || collision.gameObject.layer == LayerMask.NameToLayer("BossMissile"))
        {
            Destroy(collision.gameObject);
        }
    }
}
