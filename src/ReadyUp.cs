using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReadyUp : MonoBehaviour {

    // edits the ready up text when ready
    public Text p1_ready;
    public Text p2_ready;
    public Text p3_ready;
    public Text p4_ready;

    // is being hit by the asteroid
    public Text readyUp;

    // so that we know when each player is ready
    public bool[] ready = new bool[4];

	void Start () {}
	
	void Update () {
        // when everyone is ready
        if (ready[0] && ready[1] && ready[2] && ready[3]) {
            StartCoroutine(StartGame());
        }
	}

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Asteroid") {
            int player = collision.gameObject.GetComponent<Asteroid>().player_that_shot_asteroid;

            if (player == -1) {
                return;
            }

            // only do the ready up part if you're not ready
            if (!ready[player]) {
                // present the ready on screen
                ReadyPlayer(player);

                // flash the target red momentarily
                StartCoroutine(TargetColor());
            }

            // deactivate the ready up text after hit
            readyUp.enabled = false;

            // destroy the asteroid
            collision.gameObject.GetComponent<Asteroid>().DestroySelf();
        }
    }

    // flash the target red
    IEnumerator TargetColor() {
        GetComponent<SpriteRenderer>().color = Color.red;
        yield return new WaitForSeconds(0.5f);
        GetComponent<SpriteRenderer>().color = Color.white;
    }

    public void ReadyPlayer(int player_num) {
        ready[player_num] = true;
        ChangeText(player_num);
    }

    void ChangeText(int player_num) {
        if (player_num == 0) {
            p1_ready.text = "P1: Ready";
            p1_ready.color = new Color32(15, 255, 0, 255);
        }
        if (player_num == 1) {
            p2_ready.text = "P2: Ready";
            p2_ready.color = new Color32(15, 255, 0, 255);
        }
        if (player_num == 2) {
            p3_ready.text = "P3: Ready";
            p3_ready.color = new Color32(15, 255, 0, 255);

        }
        if (player_num == 3) {
            p4_ready.text = "P4: Ready";
            p4_ready.color = new Color32(15, 255, 0, 255);
        }
    }

    IEnumerator StartGame() {
        yield return new WaitForSeconds(2f);
        GameManager gm = FindObjectOfType<GameManager>();
        gm.ready = true;
    }
}
