/*
 * Title-screen asteroid that spawns its shadow at a random integer x from -9 to 8 below the
 * screen, then glides there at 1 to 3 units per second while spinning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleAsteroid: MonoBehaviour
{
    float speed;
    int hookCounter;
    int rotationDir;

    Vector3 shadowSpawnPos;
    public GameObject shadow;

    // Use this for initialization
    void Start()
    {
        // x pos for shadow
        shadowSpawnPos = new Vector3 (Random.Range(-9, 9), -10, 0);
        // The field now holds the spawned instance, so the later Destroy removes that copy.
        shadow = Instantiate<GameObject>(shadow, shadowSpawnPos, Quaternion.identity);

        speed = Random.Range(1, 4);

        // initialize rotation
        GetComponent<Rigidbody2D>().rotation = Random.Range(0, 360);

        rotationDir = (Random.Range(0, 2) == 0)?-1:1;
    }

    // Update is called once per frame
    void Update()
    {
        //movementspeed
        var movementSpeed = speed * Time.deltaTime;

        // MoveTowards lands exactly on the target, so this check passes on the frame after
        // arrival.
        if (transform.position == shadowSpawnPos)
        {
            Destroy(shadow);
            Destroy(gameObject);
        }

        transform.position = Vector2.MoveTowards(transform.position, shadowSpawnPos, movementSpeed);

        GetComponent<Rigidbody2D>().rotation += (rotationDir*12) * movementSpeed;
    }
}
