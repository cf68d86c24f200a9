using UnityEngine;
using UnityEngine.UI;

public class PlayerStatus : MonoBehaviour {

    // list of health images
    [SerializeField]
    public Image[] healthStatus;

    public int team_num = 1;
    public int starting_health = 4;
    int current_health;

    GameManager gm;

    // Use this for initialization
    void Start() {
        gm = FindObjectOfType<GameManager>();
        current_health = starting_health;
    }

    // Update is called once per frame
    void Update() {
        if (current_health <= 0 && gm.GetMode() != "domination_mode") {
            gameObject.SetActive(false);
        }
    }

    // when a player goes off screen and un-parents from the comet
    public void EnteredSpace() {
        // do a camera screen shaking thing
        StartCoroutine(gm.CameraShake());

        if (gm.GetMode() == "domination_mode")
        {
            return;
        }
        current_health--;
        healthStatus[current_health].enabled = false;
    }
}
