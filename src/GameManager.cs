/*
 * Runs the match flow as one persistent object. Start launches GamePlay, which waits in
 * RoundStarting until the first Action1 press sets tutorial, shows the ReadyUp scene until ready
 * is set, then loads the mode scene through the curtain animation in SceneTransition. In
 * domination mode it waits until DomRoundOver reports a winner, then fades, plays that team's
 * anthem and loads a victory scene; the planetoid branch instead polls which sides still have
 * active players. Update reads the InControl devices to replay or return to the title after
 * gameOver, and toggles the pause menu, whose choice is kept in pause_counter and applied in
 * ManagePause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    // Background Music
    public AudioClip background_music;

    // Victory Anthems
    public AudioClip usa_anthem;
    public AudioClip soviet_anthem;

    /// <summary>
    /// Set by the first Awake to run; any later copy destroys its own object, so other code can
    /// reach the surviving manager through this field.
    /// </summary>
    public static GameManager Instance = null;

    /// <summary>
    /// Compared against "planetoid" in GamePlay to pick the round type, and also passed as the
    /// scene name to SceneTransition when starting or restarting; Update resets it to
    /// "domination_mode" on the first Action1 press.
    /// </summary>
    public string gameMode = "domination_mode";

    /// <summary>
    /// OneTeamLeft and GetWinningTeam read activeInHierarchy and PlayerStatus from every slot, so
    /// each slot must be assigned before those run.
    /// </summary>
    public GameObject[] players = new GameObject[4];
    public Text message_text;
    public Canvas canvas;
    public Canvas pause_canvas;

    // Colors to be used on victory.
    Color green = new Color(0, 255, 14);
    Color red = new Color(255, 0, 132);

    // Debug Mode: Start game immediately (used when debugging or before a tutorial is implemented).
    public bool debug_mode;
    /// <summary>
    /// Set at the end of GamePlay once a winner exists; while true, Update accepts Menu to return
    /// to the title or Action4 to replay, and pausing is blocked.
    /// </summary>
    public bool gameOver = false;
    /// <summary>
    /// Becomes true on the first Action1 press outside debug mode; RoundStarting waits on it before
    /// moving to ReadyUp.
    /// </summary>
    private bool tutorial = false;
    /// <summary>
    /// RoundStarting waits for this before loading the mode scene; a replay through Action4 sets it
    /// true, so the ReadyUp step is skipped.
    /// </summary>
    public bool ready = false;


    public float scrollSpeed = 1.5f;
    public float shakeFactor = 0.1f;
    /// <summary>
    /// 0 means no winner yet; 1 selects the US scene and anthem, and any other non-zero value
    /// selects the Soviet ones.
    /// </summary>
    public int winning_team = 0;
    /// <summary>
    /// Pause menu selection: 0 is Continue, 1 is Restart, 2 is Exit, moved by the D-pad in
    /// ManagePause.
    /// </summary>
    private int pause_counter = 0;
    public bool paused = false;
    private Parallax parallax;

    /// <summary>
    /// Both handles are kept so the Exit choice in ManagePause can stop the running game loop and
    /// domination round before starting a fresh GamePlay.
    /// </summary>
    private Coroutine game_play_coroutine;
    private Coroutine round_coroutine;

    public bool test1;

    public string GetMode()
    {
        return gameMode;
    }

	// Singleton creation & Scene persistence
	void Awake() 
	{
		parallax = GetComponent<Parallax>();

		if(Instance == null) 
		{
			Instance = this;
		}
		else if (Instance != this) 
		{
			Destroy(gameObject);
		}
		
		// The manager and both canvases survive scene loads, because SceneTransition and the Fader
		// calls replace the scene while the game loop coroutine keeps running on this object.
		DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(canvas);
        DontDestroyOnLoad(pause_canvas);
	}

    // Use this for initialization
    void Start ()
    {
        // The message text is found by child name under the canvas; if no child is named
        // GameEndedMessage, the value set in the inspector stays.
        foreach(Transform child in canvas.transform)
        {
            if(child.name == "GameEndedMessage")
            {
                message_text = child.GetComponent<Text>();
            }
        }
        // Only the first loop starts here; later loops are started from Update or ManagePause
        // after each replay or exit.
        game_play_coroutine = StartCoroutine(GamePlay());
	}
    
    void Update()
    {
        // Every connected device is checked, so any controller can start the tutorial step or
        // answer the end-of-game prompt.
        foreach (InputDevice inputDevice in InputManager.Devices)
        {
            // The first Action1 press forces domination mode and releases the wait in
            // RoundStarting; once tutorial is set this branch stops firing.
            if (!debug_mode && !tutorial && inputDevice.Action1.WasPressed)
            {
                gameMode = "domination_mode";
                tutorial = true;
            }
            if (gameOver)
            {
                //Load TitleScreen
                if (inputDevice.MenuWasPressed)
                {
                    // Camera following is switched off for the title screen; DominationRound turns
                    // it back on.
                    parallax.enabled = false;

                    message_text.text = string.Empty;


                    GetComponent<AudioSource>().clip = background_music;
                    GetComponent<AudioSource>().Play();

                    GetComponent<AudioSource>().volume = .5f;

                    // Clearing all three flags makes the new GamePlay below wait again for Action1
                    // and the ReadyUp step, as on first launch.
                    tutorial = false;
                    gameOver = false;
                    ready = false;

                    StartCoroutine(FindObjectOfType<Fader>().FadeAndLoadScene(Fader.FadeDirection.Out, "TitleScreen"));

                    game_play_coroutine = StartCoroutine(GamePlay());
                }

                // Reload Level
                else if (inputDevice.Action4.WasPressed)
                {
                    message_text.text = string.Empty;


                    // Outside debug mode the new GamePlay reloads the scene itself through
                    // RoundStarting, since tutorial and ready are set true below; in debug mode
                    // RoundStarting is skipped, so the reload is started here.
                    if (debug_mode)
                        StartCoroutine(SceneTransition(gameMode));

                    GetComponent<AudioSource>().clip = background_music;
                    GetComponent<AudioSource>().Play();
                    GetComponent<AudioSource>().volume = .5f;
                    
                    tutorial = true;
                    gameOver = false;
                    ready = true;

                    game_play_coroutine = StartCoroutine(GamePlay());
                }
            }
        }

        // Only the active device can toggle pause, and only in the domination scene while the
        // round is running; timeScale 0 freezes physics and scaled WaitForSeconds timers, which is
        // why the menu is driven from Update.
        if (InputManager.ActiveDevice.MenuWasPressed)
        {
            if (SceneManager.GetActiveScene().name == "domination_mode" && !gameOver)
            {
                paused = !paused;
                pause_canvas.gameObject.SetActive(paused);
                Time.timeScale = paused ? 0 : 1;
            }
        }

        if (paused)
        {
            ManagePause();
        }
    }

    void ManagePause()
    {
        // The D-pad walks the menu layout: Down from Continue goes to Exit (2), Right from Exit to
        // Restart (1), Left from Restart back to Exit, and Up from either lower option back to
        // Continue.
        if (InputManager.ActiveDevice.DPad.Down.WasPressed)
        {
            if (pause_counter == 0)
                pause_counter = 2;
        }
        else if (InputManager.ActiveDevice.DPad.Up.WasPressed)
        {
            if (pause_counter == 1 || pause_counter == 2)
                pause_counter = 0;
        }
        else if (InputManager.ActiveDevice.DPad.Right.WasPressed)
        {
            if (pause_counter == 2)
                pause_counter = 1;
        }
        else if (InputManager.ActiveDevice.DPad.Left.WasPressed)
        {
            if (pause_counter == 1)
                pause_counter = 2;
        }

        // Confirming unpauses first, so the scene load and coroutines below run at normal speed;
        // the selection is reset to Continue for the next pause.
        if (InputManager.ActiveDevice.Action1.IsPressed)
        {
            paused = false;
            pause_canvas.gameObject.SetActive(paused);
            Time.timeScale = 1;
            switch (pause_counter % 3)
            {
                case 0: break;
                // Restart replays the current mode scene through the curtain without restarting
                // the game loop.
                case 1: StartCoroutine(SceneTransition(gameMode)); break;
                // Exit clears the flags, fades to the title and replaces both running coroutines
                // with a fresh GamePlay that waits for a new start press.
                case 2: 
                    tutorial = false;
                    gameOver = false;
                    ready = false;
                    StartCoroutine(FindObjectOfType<Fader>().FadeAndLoadScene(Fader.FadeDirection.Out, "TitleScreen"));
                    StopCoroutine(game_play_coroutine);
                    StopCoroutine(round_coroutine);
                    game_play_coroutine = StartCoroutine(GamePlay());
                    break;
            }
            pause_counter = 0;
        }

        // Each frame the highlighted option's background gets full alpha and the other two get
        // zero, keeping their RGB; the three objects are found by name, so they must exist in the
        // loaded scene while paused.
        Color continue_color = GameObject.Find("Continue_Background").GetComponent<Image>().color;
        Color restart_color = GameObject.Find("Restart_Background").GetComponent<Image>().color;
        Color exit_color = GameObject.Find("Exit_Background").GetComponent<Image>().color;
        switch (pause_counter % 3)
        {
            case 0:
                continue_color = new Color(continue_color.r, continue_color.g, continue_color.b, 1);
                restart_color = new Color(restart_color.r, restart_color.g, restart_color.b, 0);
                exit_color = new Color(exit_color.r, exit_color.g, exit_color.b, 0);
                break;
            case 1:
                continue_color = new Color(continue_color.r, continue_color.g, continue_color.b, 0);
                restart_color = new Color(restart_color.r, restart_color.g, restart_color.b, 1);
                exit_color = new Color(exit_color.r, exit_color.g, exit_color.b, 0);
                break;
            case 2:
                continue_color = new Color(continue_color.r, continue_color.g, continue_color.b, 0);
                restart_color = new Color(restart_color.r, restart_color.g, restart_color.b, 0);
                exit_color = new Color(exit_color.r, exit_color.g, exit_color.b, 1);
                break;
        }

        GameObject.Find("Continue_Background").GetComponent<Image>().color = continue_color;
        GameObject.Find("Restart_Background").GetComponent<Image>().color = restart_color;
        GameObject.Find("Exit_Background").GetComponent<Image>().color = exit_color;
    }


    //Loop of the game.
    IEnumerator GamePlay()
    {
        // Debug mode skips the tutorial and ready steps and starts the round at once in the
        // current scene.
        if(!debug_mode)
            yield return StartCoroutine(RoundStarting());

        if(gameMode == "planetoid")
        {
            yield return StartCoroutine(EliminationRound());

            //Teams fade out and gameover message fades in display.
            yield return StartCoroutine(RoundEnding());
        }
        else
        {
            // The handle is kept so ManagePause can stop this round on Exit.
            yield return round_coroutine = StartCoroutine(DominationRound());
        }

        // gameOver is only raised once a winner was recorded, which enables the replay and title
        // prompts in Update.
        if(winning_team != 0)
            gameOver = true;
    }

    //Loop of the starting of round.
    IEnumerator RoundStarting()
    {
        // Polls once per frame until Update sees the first Action1 press.
        while (!tutorial)
        {
            yield return null;
        }

        // When ready is already true, as after a replay, the ReadyUp scene is skipped.
        if (!ready)
            StartCoroutine(SceneTransition("ReadyUp"));


        // Code elsewhere must set ready; until then the loop idles while ReadyUp is shown.
        while (!ready)
        {
            yield return null;
        }

        // Started without waiting, so GamePlay moves on to the round while the curtain and scene
        // load play out.
        StartCoroutine(SceneTransition(gameMode));
    }

    //Loop of the game.
    IEnumerator EliminationRound()
    {
        message_text.text = string.Empty;
        // Returns once OneTeamLeft finds a side with no active players.
        while (!OneTeamLeft())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Ends a domination round; any non-zero team number releases the wait in DominationRound.
    /// </summary>
    public void DomRoundOver(int winner)
    {
        winning_team = winner;
    }

    IEnumerator DominationRound()
    {
        parallax.enabled = true;

        message_text.text = string.Empty;
        // Cleared at the start so a winner left from the previous round does not end this one at
        // once.
        winning_team = 0;
        while (winning_team == 0)
        {
            yield return null;
        }

        //Fade and display message.
        yield return new WaitForSeconds(1f);
        // The one-second wait, fade, anthem and victory scene happen in order because each step is
        // awaited.
        yield return (StartCoroutine(FindObjectOfType<Fader>().Fade(Fader.FadeDirection.In)));
        PlayAnthem();
        yield return (StartCoroutine(EndMessage()));

    }

    // Loop of the ending of round.
    IEnumerator RoundEnding()
    {
        // GetWinningTeam leaves winning_team set to the team of the last active player in the
        // array.
        yield return StartCoroutine(GetWinningTeam());

        if(winning_team == 1)
        {
            StartCoroutine(FindObjectOfType<Fader>().FadeAndLoadScene(Fader.FadeDirection.Out, "VictoryUS"));
        }
        else
        {
            StartCoroutine(FindObjectOfType<Fader>().FadeAndLoadScene(Fader.FadeDirection.Out, "VictorySoviets"));
        }

        yield return null;
    
    }

    IEnumerator GetWinningTeam()
    {
        // Example: if only slots 2 and 3 are active, winning_team ends as slot 3's team; one frame
        // is yielded per active player.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].activeInHierarchy)
            {
                winning_team = players[i].GetComponent<PlayerStatus>().team_num;
                yield return null;
            }
        }
        yield return null;
    }

    IEnumerator EndMessage()
    {
        // Team 1 loads VictoryUS; any other value loads VictorySoviets.
        if (winning_team == 1)
        {
            yield return StartCoroutine(FindObjectOfType<Fader>().FadeAndLoadScene(Fader.FadeDirection.Out, "VictoryUS"));
        }
        else
        {
            yield return StartCoroutine(FindObjectOfType<Fader>().FadeAndLoadScene(Fader.FadeDirection.Out, "VictorySoviets"));
        }
        yield return null;
    }


    void PlayAnthem()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        // Uses the same rule as the victory scene, team 1 gets the US clip and others the Soviet
        // one, at full volume where the other paths set the music to 0.5.
        audioSource.clip = winning_team == 1 ? usa_anthem : soviet_anthem;
        audioSource.Play();

        audioSource.volume = 1f;
    }

    // Check if a team has won.
    bool OneTeamLeft()
    {
        // Counts active players per side, and any team number other than 1 counts as Soviet.
        // Example: three active players all on team 1 give 3 and 0, so the round is over; with no
        // active players both counts are zero and it also returns true.
        int usa_left = 0, soviets_left = 0;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].activeInHierarchy)
            {
                if (players[i].GetComponent<PlayerStatus>().team_num == 1)
                {
                    usa_left++;
                }

                else
                {
                    soviets_left++;
                }
            }
        }

        if(usa_left == 0 || soviets_left == 0)
        {
            return true;
        }

        return false;
    }

    public IEnumerator CameraShake()
    {
        // The starting position is saved so the camera returns there after ten random offsets of
        // length shakeFactor, each held for about 0.01 seconds.
        Vector3 cam_pos = Camera.main.transform.position;

        // How long the object should shake for.
        for(int i = 0; i < 10; i++)
        {
            Camera.main.transform.position = cam_pos + UnityEngine.Random.onUnitSphere * shakeFactor;
            yield return new WaitForSeconds(.01f);
        }

        Camera.main.transform.position = cam_pos;
        yield return null;
    }


    // Load scene, manage the Scene Curtain,

    public IEnumerator SceneTransition(string to_scene)
    {
        // The curtain starts five orthographic half-heights to the right and moves left at 1.5
        // half-heights per second. Example: with orthographicSize 5 it starts at x 25 and moves at
        // 7.5 units per second, reaching the centre in about 3.3 seconds before the scene loads.
        Vector3 start_pos = 5 * Camera.main.orthographicSize * Vector3.right;
        // The ReadyUp scene shows flag image 1 on the curtain; every other scene uses image 0.
        int flag_num = to_scene == "ReadyUp"? 1 : 0;
        Transform curtain = GameObject.Find("USA_curtain").transform;
        curtain.position = start_pos;

        curtain.GetComponent<TransitionFlag>().SetImage(flag_num);
        curtain.GetComponent<Rigidbody2D>().velocity = new Vector3(-1.5f * Camera.main.orthographicSize, 0, 0);
        while (curtain.position.x > 0)
        {
            yield return null;
        }

        // After the load and a 0.2 second wait, the curtain is looked up again by name, so the new
        // scene must contain an object called USA_curtain.
        SceneManager.LoadScene(to_scene);
        yield return new WaitForSeconds(.2f);
        curtain = GameObject.Find("USA_curtain").transform;

        curtain.GetComponent<Rigidbody2D>().velocity = new Vector3(-1.5f * Camera.main.orthographicSize, 0, 0);
        // Keeps sliding left until it passes x -20, uncovering the new scene.
        while (curtain.position.x > -20)
        {
            yield return null;
        }

        yield return new WaitForSeconds(.3f);

        // Only the domination scene needs these manual starts, run after the curtain clears:
        // spawning players, starting the instructions and handing the star layer to Parallax,
        // which starts the camera follow.
        if (to_scene == "domination_mode")
        {
            FindObjectOfType<InitialSpawn>().ManualStart();
            FindObjectOfType<GameInstruction>().ManualStart();

            FindObjectOfType<Parallax>().SetLayer(FindObjectOfType<ForeFrontStarMovement>().transform);
        }

        yield return null;
    }


}
