using System.Collections;
using UnityEngine;

public class Rocket : MonoBehaviour {

    // if stopped, don't do anything
    bool stopped = false;

    float current_time;

    Rigidbody2D rb;

	void Start () {
        current_time = Time.time;
        rb = GetComponent<Rigidbody2D>();
	}
	
	void Update () {
        if (stopped) {
            return;
        }

        // if rocket is traveling up and off screen
        if (rb.velocity.y > 0) {
            if (transform.position.y > 4.1f) {
                StartCoroutine(StopRocket());
            }
        }

        // if rocket is traveling down and off screen
        if (rb.velocity.y < 0) {
            if (transform.position.y < -3.8f) {

                // this does the little bounce off at the screen thing
                StartCoroutine(StopRocket());
            }
        }
    }

    // destroy rocket
    void OnBecameInvisible() {
        if (Time.time - current_time < 3f) {
            Destroy(gameObject, 3f - (Time.time - current_time));
            return;
        }

        Destroy(gameObject);
    }

    IEnumerator StopRocket() {
        stopped = true;
        Vector2 saved_velocity = rb.velocity;
        rb.velocity = Vector2.zero;
        yield return new WaitForSeconds(0.5f);
        rb.velocity = saved_velocity;
    }
}
