/*
 * Destroys any object entering this trigger, regardless of tag, without a shatter effect.
 */
using UnityEngine;

public class DestroyAsteroid : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other) 
    {
        Destroy(other.gameObject);
    }
}
