/*
 * Endless coroutine that spawns a random asteroid at a random x offset from this object, then
 * waits spawnWait, which Update re-rolls every frame between maxSpawnWait - 0.5 and maxSpawnWait.
 */
using System.Collections;
using UnityEngine;

public class TitleSpawner : MonoBehaviour
{
    public GameObject smallAsteroid;
    public GameObject mediumAsteroid;
    public GameObject largeAsteroid;
    public GameObject XlargeAsteroid;

    // spawns asteroids at this distance of this object -spawnValue < xPos < spawnValue
    public float spawnValue;
    
    // spawn waits
    public float spawnWait;
    public float maxSpawnWait;

    GameObject asteroidPrefab;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitSpawner());
    }

    private void Update()
    {
        spawnWait = Random.Range(maxSpawnWait - 0.5f, maxSpawnWait);
    }

    IEnumerator WaitSpawner()
    {
        while (true)
        {
            // asteroid spawn
            var asteroidSpawnPos = new Vector3(Random.Range(-spawnValue, spawnValue), 0, 0);

            // Values 0 to 9 map to extra large for 0–1 (20%), large for 2–5 (40%), medium for 6–8
            // (30%), small for 9 (10%).
            int randomInt = Random.Range(0, 10);

            if (randomInt < 2) {
                asteroidPrefab = XlargeAsteroid;
            }
            else if (randomInt < 6) {
                asteroidPrefab = largeAsteroid;
            }
            else if (randomInt < 9) {
                asteroidPrefab = mediumAsteroid;
            }
            else {
                asteroidPrefab = smallAsteroid;
            }

            // TransformPoint of the origin is the spawner's world position, so the offset is
            // relative to it.
            Instantiate(asteroidPrefab, asteroidSpawnPos + transform.TransformPoint(0, 0, 0), gameObject.transform.rotation);

            yield return new WaitForSeconds(spawnWait);
        }
    }
}
