/*
 * Moves a fired claw out from its launcher, pulls it back, and carries what it grabbed. The claw
 * is a child of the launcher, whose parent is the player, so launch direction is launcher minus
 * player position. It flies until it is 6 units from its spawn point, grabs something, strikes a
 * player or is recalled. It then steers back, and within despawn_distance it hands any held
 * asteroid to the launcher and destroys itself and its rope. A grab makes the asteroid kinematic,
 * parents it under the claw and reports it to the launcher's GravityGun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Claw : MonoBehaviour
{
    PlayerMovement playerMovement;

    public Sprite closed_claw_sprite;
    public GameObject rope;
    private GameObject rope_instance;

    // Set float magnitude of forces
    public float claw_speed = 10f;
    
    public float min_speed = 4f;
    /// <summary>
    /// Distance from the spawn point beyond which the claw starts returning on its own.
    /// </summary>
    private float range = 6f;
    public float despawn_distance = 0.5f;
    /// <summary>
    /// Impulse-sized force applied to a player the claw strikes on its way out.
    /// </summary>
    private float claw_hit = 1500f;


    GameObject hooked_player;
    private Rigidbody2D rb;

    Vector3 spawn_position;

    // Set flag telling hook claw to retract
    private bool returning;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        playerMovement = transform.parent.GetComponentInParent<PlayerMovement>();
        
        // Set starting velocity of claw
        spawn_position = this.transform.position;
        // Launches along the player-to-launcher direction at claw_speed.
        rb.velocity = claw_speed * (this.transform.parent.position - this.transform.parent.parent.position).normalized;
    }

    public void RecallHook() 
    {
        this.returning = true;
    }

    private void FixedUpdate()
    {
        // Offset from the claw back to the launcher; the claw is turned 180 degrees from it and
        // the offset also sets the return velocity.
        Vector3 to_launcher = ( this.transform.parent.position-this.transform.position);
        float angle = Mathf.Atan2(to_launcher.y,to_launcher.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle + 180);

        if (Vector3.Distance(this.spawn_position, this.transform.position) > this.range)
        {
            returning = true;
        }

        if (returning && Vector3.Distance(this.transform.parent.position,this.transform.position) < this.despawn_distance)
        {
            // Held asteroids are reparented to the launcher at local (5.5, 0, 0) with rotation
            // reset and x scale set to 0.75 of y scale: a y scale of 0.2 gives x 0.15.
            foreach (Transform child in this.transform)
            {
                child.parent = this.transform.parent;
                child.localPosition = new Vector3(5.5f,0,0);
                child.localRotation = Quaternion.identity;
                child.localScale = new Vector3(child.localScale.y*0.15f/0.2f, child.localScale.y, child.localScale.y);
            }
            
            Destroy(rope_instance);
            Destroy(this.gameObject);
            return;
        }

        else if (returning)
        {
            // limits effective speed to min_speed if the claw gets too close
            if (to_launcher.magnitude < this.min_speed)
            {
                rb.velocity = to_launcher.normalized*this.min_speed;
            }
            else
            {
                // Velocity equals the offset, so speed in units per second matches the distance: 8
                // units away returns at 8, and under min_speed the floor applies.
                rb.velocity = to_launcher;
            }
            
            if (hooked_player)
            {
                hooked_player.transform.position = this.transform.position;
            }
        }

        // The rope is refreshed every physics step, on the way out as well as back.
        AddRope();

    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        if (other.transform.tag == "Asteroid")
        {
            // A claw already holding a child ignores further asteroids, so it carries at most one.
            if (transform.childCount > 0)
            {
                return;
            }

            else
            {
                // Kinematic stops physics from pushing the asteroid while the claw carries it.
                other.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
                other.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                returning = true;
                GetComponent<SpriteRenderer>().sprite = closed_claw_sprite;
                other.transform.parent = transform;
                other.transform.position = transform.position;

                transform.parent.GetComponent<GravityGun>().CapturedAsteroid(other.gameObject);
                other.gameObject.GetComponent<Asteroid>().IsHooked();
            }
        }
        
        else if (other.transform.tag == "Player")
        {
            HookHitPlayer(other.gameObject);
        }
    }

    private void AddRope()
    {
        if (rope_instance == null)
        {
            rope_instance = Instantiate(this.rope, this.transform.position, Quaternion.identity);
        }

        // The rope sits between launcher and claw, starting from the launcher plus 1/2.5 of the
        // player-to-launcher offset and nudged 0.07 along the launcher's up. It is rotated to face
        // the claw, with x scale equal to distance divided by 1.1.
        Vector3 offset = this.transform.parent.position - this.transform.parent.parent.position;
        this.rope_instance.transform.position = this.transform.parent.position + offset/2.5f+
        this.transform.parent.up*0.07f;
        
        Vector2 direction = this.transform.position - this.rope_instance.transform.position;
        float angle = Mathf.Atan2(direction[1],direction[0]);
        this.rope_instance.transform.eulerAngles = new Vector3(0,0,angle * Mathf.Rad2Deg);

        float distance = direction.magnitude;
        this.rope_instance.transform.localScale = new Vector3(distance/1.1f, 0.5f, 0);
    }

    private void HookHitPlayer(GameObject player)
    {
        // The owning player and returning claws are ignored, so each shot can strike at most once.
        if (player == this.transform.parent.parent.gameObject || this.returning)
        {
            return;
        }

        // A claw with zero velocity has no direction to push along, so the hit is retried every
        // 0.01 seconds until it moves or starts returning.
        if (GetComponent<Rigidbody2D>().velocity.magnitude == 0)
        {
            StartCoroutine(CloseRangeClawHit(player));
        }

        else
        {
            // Pushes the player along the claw's travel direction and starts the return.
            player.GetComponent<Rigidbody2D>().AddForce(GetComponent<Rigidbody2D>().velocity.normalized*this.claw_hit);
            this.returning = true;
        }
    }

    private IEnumerator CloseRangeClawHit(GameObject player)
    {
        yield return new WaitForSeconds(0.01f);
        HookHitPlayer(player);
    }

    private void HookPlayer(GameObject player)
    {
        if (player == this.transform.parent.parent.gameObject)
        {
            return;
        }

        else
        {
            this.hooked_player = player;
            this.returning = true;
        }
    }


    /// <summary>
    /// Removes the rope whenever the claw is disabled or destroyed, so no rope is left behind.
    /// </summary>
    private void OnDisable() 
    {
        if (rope_instance != null)
        {
            Destroy(rope_instance);
        }
    }
}
