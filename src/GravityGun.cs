/*
 * Aims a player's gun with the analog sticks, fires a claw and shoots a held asteroid, reading the
 * InControl device whose index matches the parent PlayerMovement's player_num. Update tints the
 * gun red while the claw cooldown runs, stops while paused or stunned, then reads input through
 * Controls and, unless a claw exists, rotates the gun and places it on a small ring around the
 * parent. Other code reports a caught asteroid through CapturedAsteroid and a finished retraction
 * through FullyRetracted, which set the held asteroid and restart the cooldown timer.
 */
using InControl;
using UnityEngine;

public class GravityGun : MonoBehaviour {

    private PlayerMovement playerMovement;

    private SpriteRenderer sr;

    public GameObject claw_prefab;
    public AudioClip gun_noise;
    public AudioClip asteroid_throw__noise;

    // Player Number (0-3).
    int player_num;

    public float shoot_asteroid_velocity = 10f;

    // Vertical and Horizontal inputs.
    float vert_input;
    float horiz_input;

    public float claw_cooldown = 1f;
    /// <summary>
    /// Time of the last shot or retraction; starting at -2 lets a one-second cooldown pass from the
    /// very first frame.
    /// </summary>
    float current_time = -2;

    public GameObject claw_instance;
    public GameObject asteroid_instance;

    Vector3 gun_position;
    float gun_direction;

    void Start ()
    {
        sr = GetComponent<SpriteRenderer>();
        player_num = GetComponentInParent<PlayerMovement>().player_num;
        playerMovement = GetComponentInParent<PlayerMovement>();
    }
	
	void Update ()
    {
        if (FindObjectOfType<GameManager>().paused)
            return;
        // Red only while the cooldown runs and nothing is held; holding an asteroid shows white
        // even during cooldown.
        if(Time.time - current_time < claw_cooldown && asteroid_instance == null)
        {
            sr.color = Color.red;
        }
        else
        {
            sr.color = Color.white;
        }
        if (playerMovement.stunned)
            return;

        vert_input = 0.0f;
        horiz_input = 0.0f;

        // Devices are matched to players by list index; with fewer devices than player_num + 1,
        // both inputs stay zero and the gun does not move.
        InputDevice inputDevice = InputManager.Devices.Count > player_num ? InputManager.Devices[player_num] : null;

        if (inputDevice != null)
        {
            Controls(inputDevice);
        }

        // Gun can't be moved if there is a claw either attached or being retracted.
        if (claw_instance)
            return;

        
        // Rotation of gun.
        if(horiz_input!=0 || vert_input!=0)
        {
            // Example: stick (-1, 0) gives an angle of 180; as its size is over 90, a further half
            // turn and a flip about Y are applied so the sprite stays upright while facing left.
            gun_direction = Mathf.Atan2(vert_input,horiz_input);
            float angle = gun_direction * Mathf.Rad2Deg;

            transform.rotation = Quaternion.Euler(0, 0, angle);
            if (Mathf.Abs(angle) > 90)
            {
                transform.RotateAround(transform.position, transform.forward, 180);
                transform.Rotate(0, 180, 0);
            }
        }
        
        if(horiz_input!=0 || vert_input!=0)
        {
            // The gun sits 1/2.2, about 0.45 units, from the parent in the stick direction, so any
            // non-zero tilt gives the same distance.
            gun_position = new Vector3(horiz_input, vert_input, 0).normalized/2.2f;
            transform.position = gun_position + transform.parent.position;
        }
	}

    void FixedUpdate ()
    {
	}

    void Controls(InputDevice inputDevice)
    {
		vert_input = inputDevice.LeftStickY;
        horiz_input = inputDevice.LeftStickX;
        // The right stick takes over whenever it is pushed on either axis; otherwise the left
        // stick aims.
        if (inputDevice.RightStickY || inputDevice.RightStickX)
        {
            vert_input = inputDevice.RightStickY;
            horiz_input = inputDevice.RightStickX;
        }

        // Only the frame the bumper goes down counts, so holding it does not repeat shots.
        bool fire_pressed = inputDevice.RightBumper && inputDevice.RightBumper.WasPressed;


        // Shoot an asteroid
        if (fire_pressed && asteroid_instance && !claw_instance)
        {
            // The bumper was pressed, but you don't have the asteroid, since it was taken or lost,
            // so reset the asteroid.
            if(asteroid_instance.transform.parent != transform)
            {
                asteroid_instance = null;
                return;
            }

            // Reset asteroid position to the middle.
            asteroid_instance.GetComponent<Rigidbody2D>().isKinematic = false;

            // Shoot towards where the hook was facing - launching at a set velocity.
            Vector3 shoot_asteroid = (transform.position - transform.parent.position).normalized * shoot_asteroid_velocity;
            // Velocity points along the line from the parent to the gun, scaled to
            // shoot_asteroid_velocity; the asteroid is then detached and told which player shot
            // it.
            asteroid_instance.GetComponent<Rigidbody2D>().velocity = shoot_asteroid;
            asteroid_instance.transform.parent = null;
            asteroid_instance.GetComponent<Asteroid>().ShotAsteroid(GetComponentInParent<PlayerMovement>().player_num);

            asteroid_instance = null;

            AudioSource.PlayClipAtPoint(asteroid_throw__noise, Camera.main.transform.position);
        }
        else if (fire_pressed && asteroid_instance == null && claw_instance == null && Time.time - current_time > claw_cooldown)
        {

            // The cooldown counts from the shot; FullyRetracted restarts it once the claw is back.
            current_time = Time.time;
            // Parented to the gun so it follows while out; the gun stops turning while any claw
            // exists.
            claw_instance = Instantiate(claw_prefab, transform.position, Quaternion.identity, transform);
            claw_instance.transform.eulerAngles = transform.eulerAngles;

            AudioSource.PlayClipAtPoint(gun_noise, Camera.main.transform.position);
        }
        else if (!inputDevice.RightBumper && !asteroid_instance && claw_instance)
        {
            // Releasing the bumper while a claw is out and nothing is held calls the claw back.
            claw_instance.GetComponent<Claw>().RecallHook();
        }
    }



    public void CapturedAsteroid(GameObject asteroid)
    {
        // Stored so the next bumper press shoots it; the shot path drops it if it is no longer
        // parented to this gun.
        asteroid_instance = asteroid;
        asteroid_instance.GetComponent<Asteroid>().IsHooked();
    }


    // Claw is done being retracted.
    public void FullyRetracted()
    {
        current_time = Time.time;
    }
}
