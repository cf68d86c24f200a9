using System.Collections;
using UnityEngine;

public class RocketRespawn : MonoBehaviour {

    // for the gameObject
    public GameObject[] players;

    // prefab
    public GameObject rocket_prefab;

    // rockets team 1 (usa) and team 2 (soviet)
    GameObject rocket_instance_usa;
    GameObject rocket_instance_soviet;

    // sprites
    public Sprite usa_rocket_sprite;
    public Sprite soviet_rocket_sprite;

    // locations for the rockets
    Vector2 rocket_start_team1 = new Vector2(-5.6f, -11.5f);
    Vector2 rocket_start_team2 = new Vector2(6.5f, 11.5f);

    // rocket movement up and down
    float rocket_speed = 9f;

    // sets up the rockets going off screen until it respawns
	public IEnumerator Respawn (int team_num) {
        yield return new WaitForSeconds(2f);

        // go to the specific rocket (i dont like this one bit)
        if (team_num == 1) {
            rocket_instance_usa = Instantiate(rocket_prefab, rocket_start_team1, Quaternion.identity);
            rocket_instance_usa.GetComponent<SpriteRenderer>().sprite = usa_rocket_sprite;
            rocket_instance_usa.GetComponent<Rigidbody2D>().velocity = Vector2.up * rocket_speed;
        }
        else {
            rocket_instance_soviet = Instantiate(rocket_prefab, rocket_start_team2, Quaternion.identity);
            rocket_instance_soviet.transform.Rotate(180, 0, 0);
            rocket_instance_soviet.GetComponent<SpriteRenderer>().sprite = soviet_rocket_sprite;
            rocket_instance_soviet.GetComponent<Rigidbody2D>().velocity = Vector2.down * rocket_speed;
        }
    }
}
