/*
 * On start, caches the main camera and registers this transform as a layer with the scene's
 * Parallax.
 */
using UnityEngine;

public class ForeFrontStarMovement : MonoBehaviour
{
    Camera mainCamera;

    public float speed = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        this.mainCamera = Camera.main;

        FindObjectOfType<Parallax>().SetLayer(this.transform);
    }

    void FixedUpdate()
    {
        
    }
}
