/*
 * Moves the object sideways at the GameManager scroll speed and, each time the period elapses,
 * reverses it and flips the sprite vertically.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour {

    Rigidbody2D rb2d;
    float initial_reset;

    public float reset_time = 15f;
    Vector3 reset_pos;

	// Use this for initialization
	void Start () {
        reset_pos = transform.position;
        initial_reset = reset_time;
        reset_time += Time.time;
        rb2d = GetComponent<Rigidbody2D>();
        rb2d.velocity = new Vector2(GameManager.Instance.scrollSpeed, 0);
    }
	
	// Update is called once per frame
	void Update () {
        Debug.Log(Time.time);
        // reset_time is an absolute deadline that moves one period forward after each reversal;
        // started at 0 with 15, it flips at 15, 30, 45.
        if ((reset_time / Time.time < 1f))
        {
            rb2d.velocity *= -1;
            GetComponent<SpriteRenderer>().flipY = !GetComponent<SpriteRenderer>().flipY;
            reset_time += initial_reset;
        }
    }
}
