/*
 * Spawns asteroids endlessly after startWait seconds, placing each at a random offset along one
 * axis and giving it this spawner's direction and destroy bounds. Sizes are weighted. Pacing runs
 * in cycles: normal waits until meteorsBeforeShower spawns, then a warning animation, then faster
 * shower spawns until the counter resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject smallAsteroid;
    public GameObject mediumAsteroid;
    public GameObject largeAsteroid;
    public GameObject xlargeAsteroid;
    GameObject asteroidPrefab;

    public Transform asteroidFolder;

    public string spawnAxis;

    public string direction;

    public float spawnValue;
    public float maxSpawnWaitTime;

    public float showerFactor;

    float spawnWait;
    Vector3 asteroidSpawnPos;

    public GameObject MeteorShowerText;
    public int meteorsBeforeShower;
    public int maxShowerMeteors;

    int numMeteors;

    public int startWait;

    [Tooltip("Directions are based on the untransformed direction of the spawner")]
    public float x_destroy_pos;
    public float y_destroy_pos;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitSpawner());

        numMeteors = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Rerolled every frame so the coroutine reads a fresh wait each time: with
        // maxSpawnWaitTime 2 it falls between 1.5 and 2 seconds.
        spawnWait = Random.Range(maxSpawnWaitTime - 0.5f, maxSpawnWaitTime);
    }

    IEnumerator WaitSpawner()
    {
        yield return new WaitForSeconds(startWait);

        while (true)
        {
            if (this.spawnAxis == "x")
            {
                this.asteroidSpawnPos = new Vector3(Random.Range(-this.spawnValue, this.spawnValue), 0, 0);
            }

            else
            {
                // The vertical spread is halved: spawnValue 8 gives offsets between -4 and 4.
                this.asteroidSpawnPos = new Vector3(0, Random.Range(-this.spawnValue, this.spawnValue) / 2, 0);
            }

            // Values 0–1 give extra-large (20%), 2–5 large (40%), 6–8 medium (30%) and 9 small
            // (10%).
            int randomInt = Random.Range(0, 10);

            if (randomInt < 2)
            {
                this.asteroidPrefab = this.xlargeAsteroid;
            }

            else if (randomInt < 6)
            {
                this.asteroidPrefab = this.largeAsteroid;
            }

            else if (randomInt < 9)
            {
                this.asteroidPrefab = this.mediumAsteroid;
            }

            else
            {
                this.asteroidPrefab = this.smallAsteroid;
            }

            // The offset is added in world axes to the spawner's world position, while the
            // spawner's rotation is copied onto the asteroid.
            GameObject asteroid = Instantiate(asteroidPrefab, this.asteroidSpawnPos + transform.TransformPoint(0, 0, 0), gameObject.transform.rotation, this.asteroidFolder);
            asteroid.GetComponent<Asteroid>().direction = this.direction;
            asteroid.GetComponent<Asteroid>().x_destroy_pos = this.x_destroy_pos;
            asteroid.GetComponent<Asteroid>().y_destroy_pos = this.y_destroy_pos;

            numMeteors++;

            // This branch yields no wait, so the next asteroid spawns in the same frame as the
            // warning.
            if (numMeteors == this.meteorsBeforeShower)
            {
                MeteorShowerText.GetComponent<Animation>().Play();
            }

            else if (numMeteors > this.meteorsBeforeShower)
            {
                // Shower spawns wait spawnWait divided by showerFactor: factor 4 with a wait of 2
                // gives 0.5 seconds.
                yield return new WaitForSeconds(this.spawnWait / this.showerFactor);

                // With meteorsBeforeShower 10 and maxShowerMeteors 5, the count resets at spawn 16
                // after its wait, so six shower spawns follow the warning one before normal pacing
                // resumes.
                if (numMeteors - this.meteorsBeforeShower > this.maxShowerMeteors)
                {
                    numMeteors = 0;
                }
            }

            else
            {
                yield return new WaitForSeconds(this.spawnWait);
            }
        }
    }
}
