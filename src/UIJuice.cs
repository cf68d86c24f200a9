using UnityEngine;
using UnityEngine.UI;

public class UIJuice : MonoBehaviour {

    // particle systems that play on win
    public ParticleSystem usa_particles;
    public ParticleSystem soviet_particles;

    // rocket on end screen
    public Image rocket;

    // score sliders for the jump effect
    public Slider us_score_slider;
    public Slider soviet_score_slider;

    // flag manager script
    FlagManager flag_manager;

    // starting position up the screen for the rocket
    Vector2 starting_pos;

    // if the rocket should start vibrating yet
    bool rocket_vibrate = false;

    // for the jiggle
    float current_time1;
    float current_time2;

    // flags for whether the pulse is starting
    bool pulse_start_usa = false;
    bool pulse_start_soviet = false;

    // for the right rocket fire
    string winning = "";
  
	// Use this for initialization
	void Awake () {
        usa_particles.Pause();
        soviet_particles.Pause();
    }
	
    // had this and the one in the render thing and it was causing a problem
    void Start() {
        flag_manager = GameObject.FindGameObjectWithTag("Flag Manager").GetComponent<FlagManager>();
        starting_pos = rocket.transform.position;
    }

	// Update is called once per frame
	void Update () {
        
        // enough scores to do something
        if (flag_manager.scores[0] > 0.8f*flag_manager.max_score || flag_manager.scores[1] > 0.8f * flag_manager.max_score) {
            // do it once
            if (!rocket_vibrate) {
                rocket_vibrate = true;

                // play the rocket for the appropriate team
                if (flag_manager.scores[0] > flag_manager.scores[1]) {
                    usa_particles.Play();
                    winning = "usa";
                }
                else {
                    soviet_particles.Play();
                    winning = "soviets";
                }
            }
        }

        /*
        * Some of these things in here are a bit sloppy, but it took me a hot minute to figure out this logic, so i'd rather not try and fix it
        */
        if (rocket_vibrate) {
            float jitter_x = starting_pos.x + Random.Range(-0.2f, 0.2f);
            float jitter_y = starting_pos.y + Mathf.Sin(Time.time * 10.0f) * 0.2f;
            rocket.transform.position = new Vector2(jitter_x, jitter_y);

            // if team 1's score becomes greater than team 2's score while already playing the team 2's rocket, stop it and update the new one
            if (flag_manager.scores[0] > flag_manager.scores[1] && winning == "soviets") {
                soviet_particles.Stop(false, ParticleSystemStopBehavior.StopEmitting);
                usa_particles.Play();
                winning = "usa";
                Debug.Log("USA winning");
            }
            // if team 2's score becomes greater than team 1's score while already playing the team 1's rocket, stop it and update the new one
            else if (flag_manager.scores[1] > flag_manager.scores[0] && winning == "usa") {
                usa_particles.Stop(false, ParticleSystemStopBehavior.StopEmitting);
                soviet_particles.Play();
                winning = "soviets";
                Debug.Log("Soviets winning");
            }

            // if team 1 score greater than 80%
            if (flag_manager.scores[0] > 0.8f*flag_manager.max_score) {
                HeartBeat(1);
            }

            // if team 2's score greater than 80%
            if (flag_manager.scores[1] > 0.8f * flag_manager.max_score) {
                HeartBeat(2);
            }
        }
    }

    // for pulsing the score thing
    void HeartBeat(int team_num) {
        if (team_num == 1) {
            // setup
            if (!pulse_start_usa) {
                pulse_start_usa = true;
                current_time1 = Time.time;
            }

            // initial scale
            float yScale = us_score_slider.transform.localScale.y;

            // scale the bar up over a 0.2s period, then scale it back down over a 0.2s period, waits 1s in between beats
            if (Time.time - current_time1 < 0.2f) {
                yScale += 0.05f;
                us_score_slider.transform.localScale = new Vector3(1.0f, yScale, 1.0f);
            }
            else if (Time.time - current_time1 < 0.4f && yScale > 1.0f) {
                yScale -= 0.05f;
                us_score_slider.transform.localScale = new Vector3(1.0f, yScale, 1.0f);
            }
            else if (Time.time - current_time1 > 1.2f) {
                current_time1 = Time.time;
            }
        }

        if (team_num == 2) {
            // setup
            if (!pulse_start_soviet) {
                pulse_start_soviet = true;
                current_time2 = Time.time;
            }

            // initial scale
            float yScale = soviet_score_slider.transform.localScale.y;

            // scale the bar up over a 0.2s period, then scale it back down over a 0.2s period, waits 1s in between beats
            if (Time.time - current_time2 < 0.2f) {
                yScale += 0.05f;
                soviet_score_slider.transform.localScale = new Vector3(1.0f, yScale, 1.0f);
            }
            else if (Time.time - current_time2 < 0.4f && yScale > 1.0f) {
                yScale -= 0.05f;
                soviet_score_slider.transform.localScale = new Vector3(1.0f, yScale, 1.0f);
            }
            else if (Time.time - current_time2 > 1.2f) {
                current_time2 = Time.time;
            }
        }
    }
}
