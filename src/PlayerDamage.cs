using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerDamage : MonoBehaviour {

    // components
    SpriteRenderer sr;
    PlayerMovement playerMovement;
    PlayerStatus playerStatus;

    // turn on to flicker sprite after taking damage
    bool invul = false;
    public bool respawning = false;
    
    float currentTime;
    Rigidbody2D rb;

    // asteroid impacting sound
    public AudioClip asteroid_impact;
    
    // how far we get knocked back when hit
    public float impact_factor = 10.0f;

    // sfx and vfx for after asteroid impact
    public float invul_after_hit = 0.3f;
    public GameObject indicator_prefab;
    public Transform indicator_folder;
    public Sprite[] indicator_images;

    // how long the player is invulnerable after respawning
    float invul_after_death = 2.0f;

    // respawn positions in main menu
    Vector2 respawn_team1 = new Vector2(-5.11f, -1.74f);
    Vector2 respawn_team2 = new Vector2(5.11f, -1.74f);

    // respawn positions in asteroid land
    Vector2 respawn_team1_planetoid = new Vector2(-5.6f, 4.13f);
    Vector2 respawn_team2_planetoid = new Vector2(6.5f, -3.88f);
    
    // how long to respawn after dying
    public float respawn_timer = 4.0f;

	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        playerMovement = GetComponent<PlayerMovement>();
        playerStatus = GetComponent<PlayerStatus>();
    }
	
	// Update is called once per frame
	void Update () {

        if (respawning == true) {
            // set the position of the player to be far away from the screen so that they are not visible
            this.transform.position = new Vector3(100.0f, 100.0f, 0.0f);
        }

        if (invul && Time.time - currentTime > 0.1f) {
            // flash sprite alpha between 0 and 1
            currentTime = Time.time;
            sr.color = sr.color == Color.white ? new Color(1f, 1f, 1f, 0.3f) : Color.white;
        }
        else if (!invul) {
            // make sure that the color is reset for the players at the end of invulnerability
            sr.color = Color.white;
        }
        
        Vector3 pos = (this.transform.position - Camera.main.transform.position);
        
        // if the player is off the screen and not respawning, set the the value of respawning to true and respawn the player
        if ((Mathf.Abs(pos.x) > 19.0f || Mathf.Abs(pos.y) > 11) && !respawning && !playerMovement.on_surface) {
            StartCoroutine(OffScreen());
        }
    }

    private void OnTriggerExit2D (Collider2D collision) {
        if (collision.gameObject.tag == "Asteroid") {
            collision.isTrigger = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Asteroid") {
            AudioSource.PlayClipAtPoint(asteroid_impact, Vector3.zero);
            //check to see if the asteroid is a child of the player
            if (collision.transform.IsChildOf(transform)) {
                //offset the player for their comet
                collision.transform.localPosition = new Vector3(1.5f, 0, 0);
            }
            else {
                // destroy the asteroid from the hit
                collision.gameObject.GetComponent<Asteroid>().DestroySelf();

                // if the player is invulnerable, get out of the function, otherwise make the player invulnerable
                if (invul) {
                    return;
                }



                // apply force to the player in the opposite direction of the force
                Vector2 knockbackForce = (transform.position - collision.transform.position).normalized;
                rb.AddForce(knockbackForce * impact_factor, ForceMode2D.Impulse);

                //spawn indicators after being hit
                SpawnIndicators();

                // flicker player after hit as indication
                StartCoroutine(Invulnerable(invul_after_hit));
            }
        }
    }

    void OnBecameInvisible() {
    }

    // wait for a number of seconds and then respawn the player
    IEnumerator OffScreen() {
        respawning = true;

        string scene = SceneManager.GetActiveScene().name;

        GameManager gm = FindObjectOfType<GameManager>();

        // only decrement lives if its not in the ready up state
        if (scene != "ReadyUp") {
            playerStatus.EnteredSpace();
            if (this.gameObject.activeSelf) {
                StartCoroutine(GetComponent<RocketRespawn>().Respawn(playerStatus.team_num));
            }
        } 

        yield return new WaitForSeconds(respawn_timer);

        // change position on respawn
        respawning = false;

        //should be in GameManager
        if (playerStatus.team_num == 1) {
            this.gameObject.transform.position = scene == "Main" || scene == "ReadyUp" ? respawn_team1 : respawn_team1_planetoid;
        } else {
            this.gameObject.transform.position = scene == "Main" || scene == "ReadyUp" ? respawn_team2 : respawn_team2_planetoid;
        }

        // stop his velocity so he doesn't move after helicopter animation
        this.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // wait for the end of the frame to turn the trail renderer back on
        yield return new WaitForEndOfFrame();
        this.GetComponent<TrailRenderer>().enabled = true;

        // turn on invulnerility after the player respawns for a few seconds
        StartCoroutine(Invulnerable(invul_after_death));

    }

    public IEnumerator Invulnerable(float inv_time) {
        invul = true;
        yield return new WaitForSeconds(inv_time);
        invul = false;
    }

    // used for hitting the asteroid
    void SpawnIndicators() {
        for (int i = 0; i < 5; i++) // number of pieces that spawn
        {
            // decide the spawn location to be randomly around the player
            Vector3 spawn_loc = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            // spawn the piece at the changed location
            GameObject indicator = Instantiate(indicator_prefab, transform.position + spawn_loc, Quaternion.identity);
            indicator.GetComponent<Rigidbody2D>().velocity = new Vector2(spawn_loc.x, spawn_loc.y);

            // change size stuff based on team 
            // make it change size on hit based on how big it is
            if (playerStatus.team_num == 1) {
                // get a random float that we set the size of the piece to
                float random = Random.Range(0.05f, 0.2f);
                indicator.transform.localScale = new Vector3(random, random, random);
            }
            if (playerStatus.team_num == 2) {
                // get a random float that we set the size of the piece to
                float random = Random.Range(0.01f, 0.05f);
                indicator.transform.localScale = new Vector3(random, random, random);

                // change image 
                indicator.GetComponent<SpriteRenderer>().sprite = indicator_images[i % 2];
            }
            indicator.transform.parent = indicator_folder;

            // get a random number that we set the rotation to
            float spin = Random.Range(-200.0f, 200.0f);
            indicator.GetComponent<Rigidbody2D>().angularVelocity = spin;
        }
    }
}
