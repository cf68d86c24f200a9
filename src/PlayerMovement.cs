using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour {

    SpriteRenderer sr;

    // animations
    Animator anim;
    SpriteRenderer sprite;

    // sprites
    public Sprite stunned_sprite;
    public Sprite normal_sprite;

    // control the speed of the player and the amount of drag to prevent rolling on ground
    public int player_num;
    public float move_speed;
    public float air_strafe;

    // player's rigidbody
    Rigidbody2D rb;

    bool facingRight = true;
    public bool on_surface = true;

    // input fields
    float vert_input;
    float horiz_input;

    // if player is stunned
    bool in_orbit;
    public bool stunned = false;
    Coroutine stun_coroutine;

    public bool in_annulus = false;
    public bool in_planetoid = false;

    //how long the player is stunned
    float stun_time = 3.0f;

    ArtificialGrav r_manager;

    // force of gravity in asteroid land
    float gravity_mag = 40f;

    // jump force :O
    public Vector2 jump_force = new Vector2(0, 10f);

    // Use this for initialization
    void Start() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        r_manager = FindObjectOfType<ArtificialGrav>();
        GameManager.Instance.players[player_num] = this.gameObject;

        rb.gravityScale = in_annulus || in_planetoid ? 0.0f : 0.7f;
    }

    private void SetAnimations() {
        // sees what direction the player is pressing and if it changed directions.
        // if it changed it will flip the player's sprite (usa/soviet) and anim (usa/soviet)
        if (horiz_input < 0 && facingRight) {
            anim.SetBool("moving", true);
            sprite.flipX = true;

            facingRight = !facingRight;
        }

        else if (horiz_input > 0 && !facingRight) {
            anim.SetBool("moving", true);
            sprite.flipX = false;

            facingRight = !facingRight;
        }

        else if (horiz_input == 0) {
            anim.SetBool("moving", false);
        }

        else {
            anim.SetBool("moving", true);
        }
    }

    // Update is called once per frame
    void Update() {
        vert_input = 0;
        horiz_input = 0;

        InControl.InputDevice inputDevice =
            (player_num < InControl.InputManager.Devices.Count)
            ? InControl.InputManager.Devices[player_num]
            : null;
        if (inputDevice == null) {
            return;
        }

        Controls(inputDevice);
    }

    // normalized gravity function to be applied uniformly
    public Vector2 RepulsionForce() {
        var repulsionForce = new Vector2(transform.position.x, transform.position.y);
        return repulsionForce.normalized * gravity_mag;
    }

    private void FixedUpdate() {
        // pause out of all coroutines and functions
        if (FindObjectOfType<GameManager>().paused) {
            return;
        }

        if (stunned) {
            return;
        }

        if (SceneManager.GetActiveScene().name == "Cinematic" && player_num == 1) {
            return;
        }

        SetAnimations();

        // normalized movement
        rb.AddForce(new Vector2(horiz_input, vert_input) * move_speed);

		float angle;
		Vector2 upDirection;

        // if they are on the surface, they will try to orient in the direction of the planetoid center
        if (on_surface) {
            upDirection = transform.parent.position - transform.position;
            upDirection.Normalize();

            //Planetoid gravity
            rb.AddForce(upDirection * 0.4f * gravity_mag);
			angle = Mathf.Atan2(upDirection.y, upDirection.x) * Mathf.Rad2Deg;
        }

        // otherwise, they orient to the direction they're going
        else {
            //AsteroidLand gravity
            upDirection = r_manager.CalcGravForce(this.transform);
            rb.AddForce(upDirection * gravity_mag);
            upDirection.Normalize();
			angle = Mathf.Atan2(upDirection.y, upDirection.x) * Mathf.Rad2Deg;
        }
		transform.rotation = Quaternion.Euler(0f, 0f, angle + 90f);

        vert_input = 0;
        horiz_input = 0;
    }

    // when leaving the surface on the planetoid 
    private void OnCollisionExit2D(Collision2D collision) {
        if (collision.transform.CompareTag("Surface")) {
            on_surface = false;
        }
    }

    // when colliding with the surface on the planetoid 
    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.transform.CompareTag("Surface")) {
            on_surface = true;
        }
    }

    // if the player left the gravity range of the planetoid, it will deparent the player
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.transform.CompareTag("Planetoid")) {
            transform.parent = null;
            on_surface = false;
        }
    }

    // if the player entered the gravity range of the planetoid, it will parent the player
    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.transform.CompareTag("Planetoid")) {
            transform.parent = collision.transform;
            on_surface = true;
        }
    }

    // so that the player can hop around on the planetoid's surface
    private void Jump() {
        // add the jump force at the same rate as the player's input to avoid oversaturation of input
        rb.AddRelativeForce(jump_force, ForceMode2D.Impulse);
    }

    // called when hit by an asteroid
    public void StunPlayer() {
        if (stun_coroutine != null)
            StopCoroutine(stun_coroutine);
        stun_coroutine = StartCoroutine(Stunned());
    }

    // so the stun effect can wear off after a few seconds
    IEnumerator Stunned() {
        stunned = true;
        sr.sprite = stunned_sprite;
        yield return new WaitForSeconds(stun_time);
        sr.sprite = normal_sprite;
        stunned = false;
    }

    //Controls: pay attention to XBOX 360 vs. XBOX ONE!!! They're mirrored anyway, though.
    private void Controls(InControl.InputDevice inputDevice) {
        if ((inputDevice.Action1.WasPressed || inputDevice.LeftBumper.WasPressed) && on_surface) { //A || LEFT BUMPER
            Jump();
        }
        else if (inputDevice.Action2) { //B
        }
        else if (inputDevice.Action3) { //X
        }
        else if (inputDevice.Action4) { //Y
        }
        else if (inputDevice.MenuWasPressed) { //START
            if (SceneManager.GetActiveScene().name == "ReadyUp") {
                var target = GameObject.FindGameObjectWithTag("Target");
                target.GetComponent<ReadyUp>().ReadyPlayer(player_num);

            }
        }

        horiz_input = on_surface ? inputDevice.Direction.X : air_strafe * inputDevice.Direction.X;
        if (in_annulus || in_planetoid) { // change in y is only allowed when in the planetoid fields
            vert_input = on_surface ? inputDevice.Direction.Y : air_strafe * inputDevice.Direction.Y;
        }
    }

    public bool IsFacingRight() {
        return facingRight;
    }
}
