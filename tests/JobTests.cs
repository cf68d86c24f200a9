/*
 * Drives whole scenes of the game through the static Play helpers. Each test opens a scene or
 * reaches a round with ToRound, then moves game time on with Wait or with Until and a condition.
 * It feeds pad buttons, sticks and keys through Tap and Run command strings, and reads components
 * back by object name with Find and Get. Contacts begin with EngineHost.Touch or a touch command
 * and end with part. GameManager.Instance carries across scene loads within a test, and several
 * tests rely on that.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// One test a job of the game, run as the example host runs it.
public class JobTests
{
    /// <summary>
    /// Reads the current sprite colour of a named object; used to check that the ready target turns
    /// red.
    /// </summary>
    static Color Tint(string name) => Get<SpriteRenderer>(name).color;

    [Fact]
    public void IntroCinematicRunsItsStagesAndAStartsTheTitle()
    {
        Open("Cinematic");
        Camera cam = Camera.main;
        Until(() => Find("Astronaut").activeSelf);
        // When the astronaut appears, the US rocket is still at rest and the camera sits at x =
        // -11.
        Assert.True(Get<Rigidbody2D>("RocketUSA").velocity == Vector2.zero && cam.transform.position.x == -11);
        // After 5.1 s the US rocket is gone, and the camera must then reach a y below 2.4 and a
        // view size above 8.5.
        Wait(5.1);
        Assert.Null(Find("RocketUSA"));
        Until(() => cam.transform.position.y < 2.4f);
        Until(() => cam.orthographicSize > 8.5f);
        Assert.True(Find("Cosmonaut").activeInHierarchy && Find("RocketSoviet").activeSelf);
        Assert.True(Get<Rigidbody2D>("Asteroid").velocity == Vector2.zero);
        // The asteroid starts at rest and only later gets a speed. Its velocity must then equal
        // the unit vector from asteroid to astronaut times 15, so it flies straight at the
        // astronaut.
        Until(() => Get<Rigidbody2D>("Asteroid").velocity.magnitude > 0);
        Assert.True(Find("Astronaut").transform.position == new Vector3(-8, 4, 0));
        Vector2 line = (Find("Astronaut").transform.position - Find("Asteroid").transform.position).normalized;
        Assert.True(Get<Rigidbody2D>("Asteroid").velocity == line * 15);
        Run("touch Asteroid Astronaut", "wait 0.3");
        Assert.Null(Find("Asteroid"));
        // The hit removes the asteroid and leaves the astronaut moving along the same unit line at
        // twice that speed, 30.
        Assert.True(Get<Rigidbody2D>("Astronaut").velocity == line * 30);
        Assert.Equal(3, Get<PlayerMovement>("Cosmonaut").player_num);
        Run("touch Cosmonaut Planet", "wait 0.1");
        // The size is sampled after the cosmonaut lands, so the check shows the camera keeps
        // zooming out over the next 0.1 s while the cosmonaut has stopped.
        float size = cam.orthographicSize;
        Wait(0.1);
        Assert.True(cam.orthographicSize > size && Get<Rigidbody2D>("Cosmonaut").velocity == Vector2.zero);
        // A on pad 0 must change the scene within the tap itself, with no wait in between.
        Tap(0, "Action1");
        Assert.Equal("TitleScreen", Scene);
    }

    [Fact]
    public void TitleAsteroidsSpinDownToTheirShadowsAndGoWithThem()
    {
        Open("TitleScreen");
        // A short wait lets the title spawn its asteroid and the shadow it falls toward, which
        // sits at y = -10.
        Wait(0.1);
        TitleAsteroid rock = Object.FindObjectOfType<TitleAsteroid>();
        GameObject shadow = rock.shadow;
        Assert.Equal(-10, shadow.transform.position.y);
        float angle = rock.transform.eulerAngles.z, distance = Vector3.Distance(rock.transform.position, shadow.transform.position);
        // Over one second the rock must both turn and close in on its shadow.
        Wait(1);
        Assert.NotEqual(angle, rock.transform.eulerAngles.z);
        Assert.True(Vector3.Distance(rock.transform.position, shadow.transform.position) < distance);
        // rock == null uses Unity's destroyed-object equality, so it turns true once the rock is
        // destroyed, and the shadow must be gone by then too.
        Until(() => rock == null);
        Assert.True(shadow == null);
    }

    [Fact]
    public void AOnTheTitleCurtainsEveryoneIntoReadyUp()
    {
        Open("TitleScreen");
        GameManager.Instance.gameMode = "planetoid"; // as after an elimination round
        // A on pad 2 resets the mode to domination_mode even after a planetoid round. The curtain
        // then enters from the right and, once ReadyUp loads, slides off to x = -20 or beyond.
        Tap(2, "Action1");
        Transform curtain = Find("USA_curtain").transform;
        Assert.Equal("domination_mode", GameManager.Instance.gameMode);
        Assert.Equal("flag1", curtain.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(curtain.position.x > 0);
        Until(() => Scene == "ReadyUp");
        Until(() => curtain.position.x <= -20);
    }

    [Fact]
    public void ReadyUpByStartOrByShotThenAllFourGoToTheRound()
    {
        Open("TitleScreen");
        Tap(0, "Action1");
        Until(() => Scene == "ReadyUp");
        Text instructions = Get<Text>("Instructions");
        // The instructions change on timers: at 4.1 s the aiming text shows, and by 8.1 s the text
        // is hidden while the spawner and the ready prompt are enabled.
        Wait(4.1);
        Assert.StartsWith("Aim with Right Stick.", instructions.text);
        Wait(4);
        Assert.True(!instructions.enabled && Get<Spawner>("Spawner").enabled && Get<Text>("ReadyUpText").enabled);

        // Start on pad 0 marks player 1 ready, shown in green (15/255, 1, 0).
        Tap(0, "Menu");
        Assert.Equal("P1: Ready", Get<Text>("P1Ready").text);
        Assert.Equal(new Color(15 / 255f, 1, 0), Get<Text>("P1Ready").color);
        // Pad index 2 is player 3. A rock marked as shot by 2 that touches the target sets
        // ready[2], turns the target red, hides the prompt and writes P3: Ready.
        Asteroid rock = Rock(0, 5);
        rock.ShotAsteroid(2);
        EngineHost.Touch(rock.gameObject, Find("Target"));
        Wait(0.04);
        Assert.True(Get<ReadyUp>("Target").ready[2] && Tint("Target") == Color.red && !Get<Text>("ReadyUpText").enabled);
        Assert.Equal("P3: Ready", Get<Text>("P3Ready").text);

        // Pads 0 and 2 are already ready, so Start on pads 1 and 3 completes all four. About two
        // seconds later the curtain shows flag0 and the round loads.
        Tap(1, "Menu");
        Tap(3, "Menu");
        Wait(2.1);
        Assert.Equal("flag0", Get<SpriteRenderer>("USA_curtain").sprite.name);
        Until(() => Scene == "domination_mode");
    }

    [Fact]
    public void RoundStartsWithRocketsSpawnsAndAFollowingCamera()
    {
        ToRound();
        GameObject p1 = Find("P1");
        // The test waits for the respawn to begin; meanwhile the player is parked out of view at x
        // = 100.
        Until(() => p1.GetComponent<PlayerDamage>().respawning);
        Wait(0.02);
        Assert.Equal(100, p1.transform.position.x);
        Assert.True(Get<Text>("GameInstruction").enabled);
        Wait(2.1);
        // FindObjectsOfTypeAll also returns inactive objects, so the count is filtered to active
        // rockets and must be two.
        Assert.Equal(2, Resources.FindObjectsOfTypeAll<Rocket>().Count(r => r.gameObject.activeInHierarchy));
        Until(() => !p1.GetComponent<PlayerDamage>().respawning);
        // After respawning, P1 lands near (-5.8, 4.3) and the instruction text is hidden.
        Assert.True(Near(p1.transform.position, new Vector3(-5.8f, 4.3f)));
        Assert.False(Get<Text>("GameInstruction").enabled);
        // Ten samples 0.02 s apart must catch an alpha of 0.3 at least once, the blink shown after
        // a respawn.
        Assert.Contains(0.3f, Enumerable.Range(0, 10).Select(i => { Wait(0.02); return p1.GetComponent<SpriteRenderer>().color.a; }));

        // All four players are put at (15, 8) and stopped, so the camera has one fixed point to
        // follow. After a second its x is about 5 and the front star layer's x about 2.5, half as
        // far; both are checked to one decimal.
        foreach (string p in new[] { "P1", "P2", "P3", "P4" })
        {
            Find(p).transform.position = new Vector3(15, 8, 0);
            Get<Rigidbody2D>(p).velocity = Vector2.zero;
        }
        Wait(1);
        Assert.Equal(5, Camera.main.transform.position.x, 1);
        Assert.Equal(2.5, Find("ForeFrontStars").transform.position.x, 1);
    }

    [Fact]
    public void PlayersMoveJumpAndJoinPlanetsAndSurfaces()
    {
        Open("domination_mode");
        GameObject p1 = Find("P1");
        PlayerMovement movement = p1.GetComponent<PlayerMovement>();
        // Touching the planet parents P1 to it and sets on_surface.
        Run("touch P1 Planetoid1", "wait 0.04");
        Assert.Equal(Find("Planetoid1").transform, p1.transform.parent);
        Assert.True(movement.on_surface);
        // up points from P1 to the planet's centre, and adding 450 then taking mod 360 gives the
        // angle plus 90. For a planet straight below, atan2 gives -90, and 360 mod 360 = 0, so P1
        // stands upright. Precision 0 compares whole degrees.
        Vector2 up = Find("Planetoid1").transform.position - p1.transform.position;
        Wait(0.02);
        Assert.Equal((Mathf.Atan2(up.y, up.x) * Mathf.Rad2Deg + 450) % 360, p1.transform.eulerAngles.z, 0);

        // A left stick flips the sprite and sets the animator bool moving; centring the stick
        // clears it again.
        Run("stick 0 Left -1 0", "wait 0.04");
        Assert.True(p1.GetComponent<SpriteRenderer>().flipX && Show("P1").Contains("bools [[moving, True]]"));
        Run("stick 0 Left 0 0", "wait 0.04");
        Assert.Contains("bools [[moving, False]]", Show("P1"));
        // The jump is measured as the change in velocity, which must lie between 8 and 15.
        Vector2 before = p1.GetComponent<Rigidbody2D>().velocity;
        Tap(0, "Action1");
        Assert.InRange((p1.GetComponent<Rigidbody2D>().velocity - before).magnitude, 8, 15);

        // Parting from the planet clears the parent and on_surface. A flat Surface sets and clears
        // on_surface the same way.
        Run("part P1 Planetoid1", "wait 0.04");
        Assert.True(p1.transform.parent == null && !movement.on_surface);
        Run("touch P1 Surface", "wait 0.04");
        Assert.True(movement.on_surface);
        Run("part P1 Surface", "wait 0.04");
        Assert.False(movement.on_surface);
    }

    [Fact]
    public void TheStickAimsTheGunUnlessAClawIsOut()
    {
        Open("domination_mode");
        // Right stick straight up aims the gun at 90 degrees and puts it 1/2.2, about 0.45, above
        // P1's centre, in white.
        Run("touch P1 Planetoid1", "stick 0 Left 1 -1", "stick 0 Right 0 1", "wait 0.04");
        Transform p1 = Find("P1").transform, gun = p1.GetComponentInChildren<GravityGun>().transform;
        Assert.Equal(90, gun.eulerAngles.z, 1);
        Assert.True(gun.position - p1.position == new Vector3(0, 1, 0) / 2.2f);
        Assert.Equal(Color.white, gun.GetComponent<SpriteRenderer>().color);
        // With the bumper held the claw is out. A stick at 135 degrees then leaves the gun near
        // 90, and the gun turns red.
        Run("press 0 RightBumper", "stick 0 Right -1 1", "wait 0.04");
        Assert.InRange(gun.eulerAngles.z, 85, 95);
        Assert.Equal(Color.red, gun.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void TheClawPushesPlayersAndBringsAnAsteroidToTheGun()
    {
        Open("domination_mode");
        // P1 and P3 each stand on a planet, and the bumper fires a claw along (1, 1) together with
        // a rope.
        Run("touch P1 Planetoid1", "touch P3 Planetoid2", "stick 0 Right 1 1", "press 0 RightBumper", "wait 0.04");
        GravityGun gun = Find("P1").transform.GetComponentInChildren<GravityGun>();
        GameObject claw = gun.claw_instance;
        Assert.NotNull(Find("Rope(Clone)"));
        Vector2 before = Get<Rigidbody2D>("P3").velocity;
        // A claw touching another player changes that player's velocity by more than 25;
        // afterwards the claw and rope are removed.
        EngineHost.Touch(claw, Find("P3"));
        Wait(0.04);
        Assert.True((Get<Rigidbody2D>("P3").velocity - before).magnitude > 25);
        Until(() => claw == null);
        Assert.Null(Find("Rope(Clone)"));

        Run("release 0 RightBumper", "wait 1", "press 0 RightBumper", "wait 0.04");
        claw = gun.claw_instance;
        // A second shot hooks a drifting rock. While hooked it hangs from the claw as a kinematic
        // body with a positive hookCounter, and the claw shows its closed sprite.
        Asteroid rock = Rock(0, 0);
        rock.GetComponent<Rigidbody2D>().velocity = new Vector2(1, -2); // drifting, as spawned
        EngineHost.Touch(claw, rock.gameObject);
        Wait(0.04);
        Assert.True(rock.transform.parent == claw.transform && rock.GetComponent<Rigidbody2D>().isKinematic && rock.hookCounter > 0);
        Assert.Equal("closed_claw", claw.GetComponent<SpriteRenderer>().sprite.name);
        // Once the claw is gone, the rock is the gun's child and its asteroid_instance. Half a
        // second later it sits near local (5.5, 0, 0).
        Until(() => claw == null);
        Assert.True(rock.transform.parent == gun.transform && gun.asteroid_instance == rock.gameObject);
        Wait(0.5);
        Assert.True(Near(rock.transform.localPosition, new Vector3(5.5f, 0, 0)));
    }

    [Fact]
    public void RBThrowsTheHeldAsteroidOrForgetsOneThatLeft()
    {
        Open("domination_mode");
        Run("touch P1 Planetoid1", "stick 0 Right 1 1", "wait 0.04");
        GravityGun gun = Find("P1").transform.GetComponentInChildren<GravityGun>();
        Asteroid rock = Rock(0, 0);
        // The rock is parented and registered by hand, as a finished hook would leave it.
        rock.transform.parent = gun.transform;
        gun.CapturedAsteroid(rock.gameObject);
        // The aim is the gun's offset from P1, its parent. The throw must send the rock at speed
        // 10 along that aim within 0.05, detach it, mark it as shot by player 0 and free the gun.
        Vector2 aim = (gun.transform.position - gun.transform.parent.position).normalized;
        Tap(0, "RightBumper");
        Vector2 v = rock.GetComponent<Rigidbody2D>().velocity;
        Assert.True(Mathf.Abs(v.magnitude - 10) < 0.01f && (v.normalized - aim).magnitude < 0.05f && rock.transform.parent == null);
        Assert.True(rock.shot_asteroid && rock.player_that_shot_asteroid == 0 && gun.asteroid_instance == null);

        // A rock that is registered but never parented to the gun counts as gone. After a second,
        // RB only clears asteroid_instance, without shooting the rock or firing a claw.
        Asteroid lost = Rock(0, 0);
        gun.CapturedAsteroid(lost.gameObject);
        Wait(1);
        Tap(0, "RightBumper");
        Assert.True(gun.asteroid_instance == null && !lost.shot_asteroid && gun.claw_instance == null);
    }

    [Fact]
    public void SpawnersSendAsteroidsThatShatterOutOfBoundsOrInACrash()
    {
        Open("domination_mode");
        Wait(0.04);
        // The first rock comes down from the top, between y 10 and 11. A step later it falls at 1
        // to 5 units per second while spinning.
        Asteroid first = Find("Asteroids").transform.GetComponentInChildren<Asteroid>();
        Assert.Equal("down", first.direction);
        Assert.InRange(first.transform.position.y, 10, 11);
        Wait(0.04);
        Vector2 v = first.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.y <= -1 && v.y >= -5 && first.GetComponent<Rigidbody2D>().rotation != 0);
        // A rock shatters once past |x| 20 or |y| 12: its collider goes off, its alpha drops to 0,
        // it gains a BrokenAsteroid child, and it is destroyed 0.16 s later.
        Until(() => !first.GetComponent<Collider2D>().enabled);
        Vector3 end = first.transform.position;
        Assert.True(Mathf.Abs(end.x) > 20 || Mathf.Abs(end.y) > 12);
        Assert.Equal(0, first.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(first.transform, Find("BrokenAsteroid(Clone)").transform.parent);
        Wait(0.16);
        Assert.True(first == null);
        Until(() => Get<Animation>("MeteorShowerText").isPlaying, 40);

        GravityGun gun = Find("P1").transform.GetComponentInChildren<GravityGun>();
        // held is hooked in P1's gun and shot is marked as shot by player 2. A held rock survives
        // hitting a free one, which shatters, and a rock touching the Destroyer shatters. When
        // held and shot meet, both break.
        Asteroid held = Rock(0, 0), shot = Rock(0, 0), free = Rock(0, 0), lost = Rock(0, 0);
        held.transform.parent = gun.transform;
        held.IsHooked();
        shot.ShotAsteroid(2);
        EngineHost.Touch(held.gameObject, free.gameObject);
        EngineHost.Touch(lost.gameObject, Find("Destroyer"));
        Wait(0.04);
        Assert.True(held.GetComponent<Collider2D>().enabled && !free.GetComponent<Collider2D>().enabled && !lost.GetComponent<Collider2D>().enabled);
        EngineHost.Touch(held.gameObject, shot.gameObject);
        Wait(0.04);
        Assert.False(held.GetComponent<Collider2D>().enabled || shot.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void AHitKnocksThePlayerSpawnsPiecesAndGivesAShortInvulnerability()
    {
        Open("domination_mode");
        Run("touch P3 Planetoid2", "wait 0.04");
        Rigidbody2D body = Get<Rigidbody2D>("P3");
        Asteroid rock = Rock(6, 0);
        Vector2 before = body.velocity;
        // A hit changes P3's velocity by more than 9, shatters the rock and spawns five indicator
        // pieces, the second of them showing indicator1.
        EngineHost.Touch(Find("P3"), rock.gameObject);
        Wait(0.04);
        Assert.True((body.velocity - before).magnitude > 9 && !rock.GetComponent<Collider2D>().enabled);
        Indicator[] pieces = Find("Indicators").transform.GetComponentsInChildren<Indicator>();
        Assert.Equal(5, pieces.Length);
        Assert.Equal("indicator1", pieces[1].GetComponent<SpriteRenderer>().sprite.name);

        // A second hit right after changes the velocity by under 2 but still shatters the rock.
        // The pieces are all destroyed within a second.
        Asteroid second = Rock(6, 0);
        before = body.velocity;
        EngineHost.Touch(Find("P3"), second.gameObject);
        Wait(0.04);
        Assert.True((body.velocity - before).magnitude < 2 && !second.GetComponent<Collider2D>().enabled);
        Wait(1);
        Assert.True(pieces.All(p => p == null));

        // P3's own held rock touching P3 keeps its collider and ends near local (1.5, 0, 0).
        Asteroid own = Rock(6, 0);
        own.transform.parent = Find("P3").transform.GetComponentInChildren<GravityGun>().transform;
        EngineHost.Touch(Find("P3"), own.gameObject);
        Wait(0.02);
        Assert.True(Near(own.transform.localPosition, new Vector3(1.5f, 0, 0)) && own.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void APlayerOffScreenIsHiddenFetchedByRocketAndRespawned()
    {
        Open("domination_mode");
        Camera.main.orthographicSize = 12; // a wider view, which the rocket leaves after its 3 s
        GameObject p1 = Find("P1");
        // x = 30 is off screen even at size 12, so P1 starts respawning at once and is parked at x
        // = 100.
        p1.transform.position = new Vector3(30, 0, 0);
        Wait(0.04);
        Assert.True(p1.GetComponent<PlayerDamage>().respawning && p1.transform.position.x == 100);
        Wait(2.04);
        // About two seconds in, a US rocket rises at 9 units per second and stops above y 4.1. P1
        // then reappears at rest at (-5.6, 4.13), and 0.3 s later the rocket rises again until it
        // is destroyed.
        Rocket rocket = Object.FindObjectOfType<Rocket>();
        Assert.True(rocket.GetComponent<Rigidbody2D>().velocity == Vector2.up * 9);
        Assert.Equal("usa_rocket", rocket.GetComponent<SpriteRenderer>().sprite.name);
        Until(() => rocket.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
        Assert.True(rocket.transform.position.y > 4.1f);
        Until(() => !p1.GetComponent<PlayerDamage>().respawning);
        Assert.True(p1.transform.position == new Vector3(-5.6f, 4.13f, 0) && p1.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
        Wait(0.3);
        Assert.True(rocket.GetComponent<Rigidbody2D>().velocity == Vector2.up * 9);
        Until(() => rocket == null);
        // Every health image is shown again after the respawn.
        Assert.True(p1.GetComponent<PlayerStatus>().healthStatus.All(image => image.enabled));
    }

    [Fact]
    public void APlayerInRangeCapturesTheFlagUnlessItsOwnerIsThere()
    {
        Open("domination_mode");
        Flag flag = Get<Flag>("Flag1");
        Transform planet = Find("Planetoid1").transform, center = Find("Center").transform;
        // The radius and start position are saved to show later that the planet moves while
        // keeping its distance from Center.
        float radius = Vector3.Distance(planet.position, center.position);
        Vector3 start = planet.position;
        // P1 drives capture_percent negative while the flag is still unowned, with its local y
        // above -3 and sprite flag1_3. A second after owner becomes 1, the value is -120, the flag
        // sits at y 1.2 and shows flag1_1.
        Run("touch P1 Planetoid1", "wait 1");
        Assert.True(flag.capture_percent < 0 && flag.owner == 0 && flag.transform.localPosition.y > -3);
        Assert.Equal("flag1_3", flag.GetComponent<SpriteRenderer>().sprite.name);
        Until(() => flag.owner == 1);
        Wait(1);
        Assert.Equal(-120, flag.capture_percent, 3);
        Assert.Equal(1.2f, flag.transform.localPosition.y, 3);
        Assert.Equal("flag1_1", flag.GetComponent<SpriteRenderer>().sprite.name);

        // A P3 arriving does not change the value while P1 stays; once P1 leaves, the value rises
        // above -120.
        Run("touch P3 Planetoid1", "wait 1");
        Assert.Equal(-120, flag.capture_percent, 3);
        Run("part P1 Planetoid1", "wait 1");
        Assert.True(flag.capture_percent > -120);

        // The flag's parent stays 2.2 above the planet.
        Assert.True(Near(flag.transform.parent.position, planet.position + new Vector3(0, 2.2f, 0)));
        Assert.Equal(radius, Vector3.Distance(planet.position, center.position), 3);
        Assert.NotEqual(start, planet.position);
        Assert.StartsWith("planet", planet.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void OwnedFlagsScoreUntilATeamWinsAndItsVictoryLoads()
    {
        Open("domination_mode");
        FlagManager flags = Get<FlagManager>("FlagManager");
        // With max_score 3, one owned flag brings team 1 to a point on the USScore slider and then
        // to a win. The fader reaches full, the US anthem plays, VictoryUS loads with the fader
        // cleared, and gameOver is set.
        flags.max_score = 3;
        Run("touch P1 Planetoid1");
        Until(() => flags.scores[0] == 1);
        Wait(0.02);
        Assert.Equal(1, Get<Slider>("USScore").value);
        Until(() => GameManager.Instance.winning_team == 1);
        Image fader = Get<Image>("Fader");
        Until(() => fader.color.a == 1);
        Wait(0.04);
        AudioSource music = GameManager.Instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.clip.name == "usa_anthem");
        Until(() => Scene == "VictoryUS");
        Assert.Equal(0, fader.color.a);
        Wait(0.04);
        Assert.True(GameManager.Instance.gameOver);
    }

    [Fact]
    public void TheLeadingTeamsRushShowsPastEightyPercent()
    {
        Open("domination_mode");
        FlagManager flags = Get<FlagManager>("FlagManager");
        flags.max_score = 100;
        // 81 of 100 is past 80 percent, so the Soviet particles run and their slider grows.
        // Raising the US to 90 puts it in the lead and moves the particles to the US side.
        flags.scores[1] = 81;
        Wait(0.1);
        Assert.True(Get<ParticleSystem>("SovietParticles").isPlaying && !Get<ParticleSystem>("USAParticles").isPlaying);
        Assert.True(Get<Slider>("SovietScore").transform.localScale.y > 1);
        Assert.False(Near(Find("EndRocket").transform.position, new Vector3(0, 8, 0)));
        flags.scores[0] = 90;
        Wait(0.04);
        Assert.True(Get<ParticleSystem>("USAParticles").isPlaying && !Get<ParticleSystem>("SovietParticles").isEmitting);
    }

    [Fact]
    public void PauseStopsTimeAndTheMenuContinuesRestartsOrExits()
    {
        Open("domination_mode");
        // Start pauses the game with a time scale of 0, and A on the pause menu continues it.
        Tap(0, "Menu");
        Assert.True(GameManager.Instance.paused && Time.timeScale == 0 && Find("PauseCanvas").activeSelf);
        Tap(0, "Action1");
        Assert.True(!GameManager.Instance.paused && Time.timeScale == 1 && !Find("PauseCanvas").activeSelf);

        GameObject flags = Find("FlagManager");
        // Run opens the menu with a press and release, then DPadDown and DPadRight pick Restart,
        // marked by a fully opaque background. A reloads the round, so the old FlagManager
        // compares equal to null.
        Run("press 0 Menu", "wait 0.04", "release 0 Menu", "press 0 DPadDown", "wait 0.04", "release 0 DPadDown");
        Tap(0, "DPadRight");
        Assert.Equal(1, Get<Image>("Restart_Background").color.a);
        Tap(0, "Action1");
        Until(() => flags == null && Scene == "domination_mode");

        // From the menu, DPadDown alone picks Exit, and A returns to the title.
        Tap(0, "Menu");
        Tap(0, "DPadDown");
        Assert.Equal(1, Get<Image>("Exit_Background").color.a);
        Tap(0, "Action1");
        Until(() => Scene == "TitleScreen");

        // In a round begun on the title, the A that picks Exit starts no new game.
        ToRound();
        Wait(4);
        Tap(0, "Menu");
        Tap(0, "DPadDown");
        Tap(0, "Action1");
        Wait(4);
        Assert.Equal("TitleScreen", Scene);
    }

    [Fact]
    public void AfterTheGameStartGoesToTheTitleAndYPlaysAgain()
    {
        ToRound();
        GameManager gm = GameManager.Instance;
        // A team 2 win loads VictorySoviets. Start on pad 1 then goes straight to the title, with
        // background music at 0.5 and Parallax off, and the title stays put without a press.
        gm.DomRoundOver(2);
        Until(() => gm.gameOver);
        Assert.Equal("VictorySoviets", Scene);
        Tap(1, "Menu");
        Assert.Equal("TitleScreen", Scene);
        AudioSource music = gm.GetComponent<AudioSource>();
        Assert.True(music.clip.name == "background_music" && music.volume == 0.5f && !gm.GetComponent<Parallax>().enabled);
        Wait(4);
        Assert.Equal("TitleScreen", Scene);
        Tap(0, "Action1");
        Until(() => Scene == "ReadyUp");

        // All four pads press Start in ReadyUp to begin the round.
        for (int pad = 0; pad < 4; pad++)
            Tap(pad, "Menu");
        Until(() => Scene == "domination_mode");
        gm.DomRoundOver(1);
        Until(() => gm.gameOver);
        // Y on pad 3 after a win clears gameOver at once and reloads the round, whose start again
        // brings two active rockets.
        Tap(3, "Action4");
        Assert.False(gm.gameOver);
        Until(() => Scene == "domination_mode");
        Until(() => Object.FindObjectOfType<Rocket>() != null);
        Assert.Equal(2, Resources.FindObjectsOfTypeAll<Rocket>().Count(r => r.gameObject.activeInHierarchy));
    }

    [Fact]
    public void TheEliminationRoundEndsWhenATeamHasNoPlayersLeft()
    {
        Open("planetoid");
        Tap(0, "Action1"); // a jump, which starts no other game
        PlayerStatus p1 = Get<PlayerStatus>("P1");
        GameObject p2 = Find("P2");
        // P1 and P2 are sent off screen together, 4.2 s apart. Each exit clears one more of P1's
        // health images, counting down from index 3 at the first exit to 0 at the fourth.
        for (int exit = 1; exit <= 4; exit++)
        {
            Wait(exit > 1 ? 4.2 : 0);
            p1.transform.position = p2.transform.position = new Vector3(30, 0, 0);
            Wait(0.02);
            Assert.False(p1.healthStatus[4 - exit].enabled);
        }
        // After the fourth exit both players are inactive and VictorySoviets loads. Its Stars
        // object must still exist half a second later.
        Assert.False(p1.gameObject.activeSelf || p2.activeSelf);
        Until(() => Scene == "VictorySoviets");
        GameObject stars = Find("Stars");
        Wait(0.5);
        Assert.True(stars != null);
    }

    [Fact]
    public void TheFreeFlyCameraMovesTurnsAndChangesPace()
    {
        Open("TitleScreen");
        CameraScroll fly = CameraScroll.main;
        // Holding w, d and e for half a second moves the camera into positive x, y and z. After
        // that, n lowers the speed, b stops it, r and t set acceleration to 1 and 2, and one
        // scroll step sets speed to 110. Holding mouse 1 with Mouse X at 2 turns the yaw to 10
        // degrees.
        Run("key w", "key d", "key e", "wait 0.5", "keyup w", "keyup d", "keyup e");
        Vector3 p = fly.transform.position;
        Assert.True(p.x > 0 && p.y > 0 && p.z > 0);
        float speed = fly.velocity.magnitude;
        Run("key n", "wait 0.1", "keyup n");
        Assert.True(fly.velocity.magnitude < speed);
        Run("key b", "wait 0.02", "keyup b");
        Assert.True(fly.velocity == Vector3.zero);
        Run("key r", "wait 0.1", "keyup r");
        Assert.Equal(1, fly.acceleration);
        Run("key t", "wait 0.02", "keyup t");
        Assert.Equal(2, fly.acceleration);
        Run("axis Mouse ScrollWheel 1", "wait 0.02", "axis Mouse ScrollWheel 0");
        Assert.Equal(110, fly.speed);
        Run("key mouse 1", "axis Mouse X 2", "wait 0.04");
        Assert.Equal(10, fly.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void StarsDriftAndTurnBackAndTheRingGetsItsEdge()
    {
        Open("domination_mode");
        // After team 1 wins, the VictoryUS star layers drift right. Only just after 15 s from
        // arrival do both reverse, with Stars flipped.
        Wait(15);
        GameManager.Instance.DomRoundOver(1);
        Until(() => Scene == "VictoryUS");
        float arrived = Time.time;
        Wait(0.04);
        Rigidbody2D stars = Get<Rigidbody2D>("Stars");
        Assert.True(stars.velocity == new Vector2(1.5f, 0) && Get<Rigidbody2D>("StarsAdjacent").velocity == new Vector2(1.5f, 1.5f));
        Wait(14.9);
        Assert.False(Get<SpriteRenderer>("Stars").flipY);
        Until(() => Time.time > arrived + 15.02f);
        Assert.True(stars.velocity == new Vector2(-1.5f, 0) && Get<SpriteRenderer>("Stars").flipY);
        Assert.True(Get<Rigidbody2D>("StarsAdjacent").velocity == new Vector2(-1.5f, -1.5f));

        Open("planetoid");
        // The Annulus edge has 33 points on a circle of radius 25, with the first equal to the
        // last, which closes the ring in 32 segments.
        Vector2[] edge = Get<EdgeCollider2D>("Annulus").points;
        Assert.Equal(33, edge.Length);
        Assert.True(edge.All(point => Mathf.Abs(point.magnitude - 25) < 0.01f) && edge[0] == edge[32]);
    }

    [Fact]
    public void CleanUpZonesRemoveWhatTheyTake()
    {
        Open("planetoid");
        // KillZone removes a player, while DestroyZone removes a rock but leaves P2.
        Run("touch P1 KillZone", "wait 0.04");
        Assert.Null(Find("P1"));

        Open("domination_mode");
        Asteroid rock = Rock(0, 0);
        Run("touch P2 DestroyZone");
        EngineHost.Touch(rock.gameObject, Find("DestroyZone"));
        Wait(0.04);
        Assert.True(rock == null && Find("P2") != null);
    }

    [Fact]
    public void PublicCallsStunRetractScoreAndLoad()
    {
        Open("domination_mode");
        PlayerMovement p1 = Get<PlayerMovement>("P1");
        Transform gun = Find("P1").transform.GetComponentInChildren<GravityGun>().transform;
        // While P1 is stunned, the right stick does not turn the gun to 45 degrees and the stunned
        // sprite shows; both end within 3 s.
        p1.StunPlayer();
        Run("stick 0 Right 1 1", "wait 0.04");
        Assert.True(p1.stunned && Get<SpriteRenderer>("P1").sprite.name == "astronaut_stunned" && gun.eulerAngles.z != 45);
        Wait(3);
        Assert.True(!p1.stunned && Get<SpriteRenderer>("P1").sprite.name == "astronaut");

        // FullyRetracted turns the gun red for about a second.
        gun.GetComponent<GravityGun>().FullyRetracted();
        Wait(0.04);
        Assert.Equal(Color.red, gun.GetComponent<SpriteRenderer>().color);
        Wait(1);
        Assert.Equal(Color.white, gun.GetComponent<SpriteRenderer>().color);

        // Flag owners of 1 and 2 give a GetScore of 3.
        Get<Flag>("Flag1").owner = 1;
        Get<Flag>("Flag2").owner = 2;
        Assert.Equal(3, Get<FlagManager>("FlagManager").GetScore());

        Open("Cinematic");
        // LoadScene on StartGame takes the cinematic to the title.
        Get<ChangeScene>("StartGame").LoadScene();
        Wait(0.02);
        Assert.Equal("TitleScreen", Scene);
    }
}
