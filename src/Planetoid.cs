/*
 * Gives the planet a random sprite, registers it as a point mass with the ArtificialGrav found in
 * the scene, and orbits it around orbital_center when one is set. Each physics step it records
 * whether a child player belongs to the flag owner's team, and a player touching the trigger
 * captures the flag unless that owner is on the surface.
 */
using UnityEngine;

public class Planetoid : MonoBehaviour {

    Rigidbody2D rb;

    ArtificialGrav manager;

    public Transform orbital_center;

    public float radial_speed = 1f;

    public Flag flag;
    public bool owner_on_surface;

    public Sprite[] planet_sprites = new Sprite[5];

    // Use this for initialization
    void Start () {
        ChoosePlanetSprite();
        manager = FindObjectOfType<ArtificialGrav>();
        rb = GetComponent<Rigidbody2D>();
        manager.AddPtMass(transform);
    }
	
	// Update is called once per frame
	void Update () {

        //Orbital Rotation
        if(orbital_center != null)
            transform.RotateAround(orbital_center.position, Vector3.forward, Time.deltaTime * radial_speed);

    }

    void FixedUpdate()
    {
        if (flag == null)
            return;
        // Reset each step so it is true only while some child with PlayerStatus belongs to the
        // owning team.
        owner_on_surface = false;
        PlayerStatus[] children =  GetComponentsInChildren<PlayerStatus>();
        foreach(var child in children)
        {
            if(child.team_num == flag.owner)
            {
                owner_on_surface = true;
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision) {
        if (collision.CompareTag("Player") && flag != null)
        {
            int team = collision.gameObject.GetComponent<PlayerStatus>().team_num;
            // Example: a flag owned by team 1 with a team 1 player on the surface blocks a team 2
            // player; once none remain, team 2 captures. Players of the owning team call Capture
            // as well.
            if (team != flag.owner && owner_on_surface)
                return;
            flag.Capture(team);
        }
        
    }

    void ChoosePlanetSprite(){

            // Random.Range with ints excludes the upper bound, so any entry of planet_sprites can
            // be picked.
            GetComponent<SpriteRenderer>().sprite = planet_sprites[Random.Range(0, planet_sprites.Length)];
        }
    
}
