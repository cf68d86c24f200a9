/*
 * Runs one asteroid from spawn to removal. Spawner sets direction and the destroy bounds right
 * after instantiating, before Start uses them to pick a random velocity and spin. Update spins the
 * asteroid while it is unhooked and removes it once it leaves the bounds. Collisions with held or
 * shot asteroids, Destroyer and Surface objects also remove it. Every removal here goes through
 * DestroySelf, which disables the collider, hides the sprite, shows the broken prefab and destroys
 * the object 0.15 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    GameManager gm;

    public GameObject destroyedAsteroid;

    Vector2 velocity;
    int rotationDir;

    float speed;

    public string direction;
    public bool shot_asteroid;
    // player number index starting at 0 that shot this asteroid, this variable
    // isn't specific to team instead it's global so [0, 1]
    public int player_that_shot_asteroid = -1;
    /// <summary>
    /// 0 means free; IsHooked sets 1, and the next Update bumps it to 2, after which neither the
    /// spin nor the bump applies, so spinning stops for good once hooked.
    /// </summary>
    public int hookCounter;

    public float x_destroy_pos;
    public float y_destroy_pos;

    float max_vel = 5.0f;

    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();

        if (this.direction == "up")
        {
            // The integer Random.Range excludes its maximum, so sideways drift is one of -2, -1, 0
            // or 1, while forward speed is a float from 1 to max_vel.
            velocity = new Vector2(Random.Range(-2, 2), Random.Range(1f, this.max_vel));
        }

        else if (this.direction == "down")
        {
            velocity = new Vector2(Random.Range(-2, 2), Random.Range(-this.max_vel, -1f));
        }

        else if (this.direction == "left")
        {
            velocity = new Vector2(Random.Range(-this.max_vel, -1f), Random.Range(-2, 2));
        }

        else
        {
            // Any direction other than "up", "down" or "left", including an unset one, sends the
            // asteroid right.
            velocity = new Vector2(Random.Range(1f, this.max_vel), Random.Range(-2, 2));
        }

        GetComponent<Rigidbody2D>().velocity = velocity;

        // Integer range, so speed is 1, 2 or 3, giving a spin of 15, 30 or 45 degrees per second.
        speed = Random.Range(1, 4);
        GetComponent<Rigidbody2D>().rotation = Random.Range(0, 360);

        if (Random.Range(0, 2) == 0)
            rotationDir = -1;
        else
            rotationDir = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Claw makes a grabbed asteroid kinematic, so the trail is hidden while it is held and
        // shown again once physics drives it.
        if (this.GetComponent<Rigidbody2D>().isKinematic)
            this.GetComponent<TrailRenderer>().enabled = false;
        else
            this.GetComponent<TrailRenderer>().enabled = true;

        // 0 : not hooked  |  1 : hooked
        switch (this.hookCounter)
        {
            case 0: // idle
                float change = speed * Time.deltaTime;
                this.GetComponent<Rigidbody2D>().rotation += rotationDir * 15 * change;
                break;

            case 1: // hooked
                this.hookCounter++;
                break;
        }

        // Bounds are symmetric about the world origin: with y_destroy_pos 10 the asteroid goes
        // once y passes 10 or drops below -10.
        if (this.transform.position.y > y_destroy_pos
         || this.transform.position.y < -y_destroy_pos)
        {
            this.DestroySelf();
        }

        if (this.transform.position.x > x_destroy_pos
         || this.transform.position.x < -x_destroy_pos)
        {
            this.DestroySelf();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Destroyer"))
        {
            DestroySelf();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Asteroid")
        {
            // A held asteroid (parented under a Gun) that meets a shot asteroid destroys both and
            // plays this one's sound.
            if (collision.gameObject.GetComponent<Asteroid>().shot_asteroid
               && this.transform.parent.CompareTag("Gun"))
            {
                collision.gameObject.GetComponent<Asteroid>().DestroySelf();
                this.GetComponent<AudioSource>().Play();
                DestroySelf();
            }

            else if ((collision.gameObject.GetComponent<Asteroid>().hookCounter == 0 && this.transform.parent.CompareTag("Gun"))
                || (collision.gameObject.transform.parent.CompareTag("Gun") && this.hookCounter == 0))
            {
                if (this.hookCounter == 0)
                {
                    this.GetComponent<AudioSource>().Play();
                    this.DestroySelf();
                }
            }
        }

        if (collision.gameObject.tag == "Destroyer" || collision.gameObject.tag == "Surface")
        {
            DestroySelf();
        }
    }

    public void IsHooked()
    {
        if (this.hookCounter == 0)
        {
            this.hookCounter++;
        }
    }

    public void DestroySelf()
    {
        this.GetComponent<Collider2D>().enabled = false;
        this.GetComponent<TrailRenderer>().time = 0;

        // Repeated calls while the shatter is already running only re-disable the collider; the
        // animation and Destroy happen once.
        if (this.shatter != null)
            return;

        this.shatter = StartCoroutine(PlayDestroyAnimation());
    }

    Coroutine shatter;
    IEnumerator PlayDestroyAnimation()
    {
        Color color = this.GetComponent<SpriteRenderer>().color;
        color.a = 0f;
        this.GetComponent<SpriteRenderer>().color = color;

        // The broken prefab is parented to this asteroid so it disappears with it when the delayed
        // Destroy runs.
        Instantiate(this.destroyedAsteroid, this.transform.position, Quaternion.identity, this.transform);
        yield return new WaitForSeconds(0.15f);

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Marks the asteroid as thrown and records the shooter's index for later checks.
    /// </summary>
    public void ShotAsteroid(int player_number)
    {
        this.shot_asteroid = true;
        this.player_that_shot_asteroid = player_number;
    }
}
