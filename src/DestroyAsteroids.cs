/*
 * Instantly removes Asteroid-tagged objects entering this trigger, skipping their shatter
 * animation.
 */
using UnityEngine;

public class DestroyAsteroids : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other) 
    {
        if (other.gameObject.tag == "Asteroid")
        {
            Destroy(other.gameObject);
        }
    }
}
