/*
 * Plays the intro as a chain of stages in Update, each guarded by a completion flag so that only
 * the first unfinished stage runs each frame. The camera follows the first rocket past y 3 and
 * then eases toward a fixed point. It zooms out to reveal the second rocket and the cosmonaut. The
 * asteroid is then flung at the astronaut, and the camera reacts until the cosmonaut lands on a
 * planetoid. Timed stages store Time.time in current_time as they finish, and the next stage
 * measures its delays from that value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cinematic : MonoBehaviour
{
    Vector3 camera_end = new Vector3(-11, 2.2f, -20);
    public Camera main;

    public GameObject rocket_usa;
    public GameObject rocket_soviet;

    public GameObject astronaut;
    public GameObject cosmonaut;

    public GameObject asteroid;

    public Text title;
    public Text names1;
    public Text names2;

    float current_time;

    bool scene_one_completed;
    bool scene_two_completed;
    bool scene_three_completed;
    bool scene_four_completed;
    bool scene_five_completed;

    Vector3 camera_start;
    Vector2 diff;

    float alpha;

    // Start is called before the first frame update
    void Start()
    {
        rocket_usa.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!scene_one_completed)
        {
            Vector2 pos = rocket_usa.transform.position;
            main.transform.position = new Vector3(pos.x, pos.y, -20);

            // Crossing y 3 reveals the astronaut and starts RocketStop, which pauses the rocket
            // for one second.
            if (rocket_usa.transform.position.y > 3f)
            {
                this.astronaut.SetActive(true);
                StartCoroutine(RocketStop());
                scene_one_completed = true;

                camera_start = main.transform.position;
            }
        }

        else if (!scene_two_completed)
        {
            // Each frame closes 0.3% of the remaining gap, so the approach depends on frame rate
            // and only nears the target y of 2.2 asymptotically; the stage therefore ends at y
            // below 2.4.
            main.transform.position = Vector3.Lerp(main.transform.position, this.camera_end, 0.003f);

            if (main.transform.position.y < 2.4f)
            {
                scene_two_completed = true;

                this.current_time = Time.time;
            }
        }


        else if (!scene_three_completed)
        {
            if (Time.time - current_time > 3f)
            {
                // After a 3-second hold, the size moves 10% of the way toward 10 each frame, so
                // the 6.6 and 8.5 thresholds below are reached.
                main.orthographicSize = Mathf.Lerp(main.orthographicSize, 10, 0.1f);
            }

            // Runs every frame between sizes 6.6 and 8.5, holding the asteroid still and upright
            // while the soviet rocket and cosmonaut appear.
            if (main.orthographicSize > 6.6f)
            {
                this.cosmonaut.SetActive(true);

                this.asteroid.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                this.asteroid.transform.eulerAngles = Vector3.zero;
                this.rocket_soviet.SetActive(true);
            }

            if (main.orthographicSize > 8.5f)
            {
                scene_three_completed = true;

                this.current_time = Time.time;
            }
        }

        else if (!scene_four_completed)
        {
            if (Time.time - current_time > 0.5f)
            {
                rocket_soviet.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 6f);
            }

            if (Time.time - current_time > 1f)
            {
                // The asteroid-to-astronaut direction is kept in diff so stage five can reuse it
                // for the astronaut's knockback.
                diff = (this.astronaut.transform.position - this.asteroid.transform.position).normalized;
                asteroid.GetComponent<Rigidbody2D>().velocity = diff * 15f;
                scene_four_completed = true;

                this.current_time = Time.time;
            }
        }

        else if (!scene_five_completed)
        {
            // A destroyed asteroid tests false, so the camera zooms in by 0.02 per frame until the
            // asteroid is gone, and then the astronaut is pushed along diff at 30 every frame.
            if (this.asteroid)
            {
                main.orthographicSize -= 0.02f;
            }

            else
            {
                astronaut.GetComponent<Rigidbody2D>().velocity = diff * 30f;
                cosmonaut.GetComponent<PlayerMovement>().player_num = 3;
            }

            // Stage five never sets its flag, so once the cosmonaut is parented to a Planetoid it
            // is held still and the camera zooms out by 0.03 per frame for the rest of the scene.
            if (cosmonaut.transform.parent.tag == "Planetoid")
            {
                cosmonaut.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                main.orthographicSize += 0.03f;
            }
        }
    }

    /// <summary>
    /// Halts the rocket, relaunches it upward after one second, and destroys it four seconds later.
    /// </summary>
    IEnumerator RocketStop()
    {
        rocket_usa.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        yield return new WaitForSeconds(1f);

        rocket_usa.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 5f);

        Destroy(rocket_usa, 4);
    }
}
