/*
 * Checks single game rules in scenes the host builds. Each test opens a scene through Play, forces
 * a state by setting public fields or calling component methods, lets frames run with Wait or
 * Until, and then asserts on fields, colliders, colours or the active scene. Tests run one at a
 * time, so each can change the shared engine state freely.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The rules that the jobs rest on, related cases together.
public class RuleTests
{
    [Fact]
    public void CaptureIsCappedAt120OwnsFrom100AndOnlyPartialProgressDecays()
    {
        Open("domination_mode");
        Flag flag = Get<Flag>("Flag1");
        // 130 captures by team 2 overshoot the cap, so the percent stops at 120 and team 2 owns
        // the flag.
        for (int i = 0; i < 130; i++)
            flag.Capture(2);
        Assert.True(flag.capture_percent == 120 && flag.owner == 2);
        // Twenty captures by team 1 bring it from 120 down to 100 while team 2 still owns it. The
        // twenty-first clears the owner.
        for (int i = 0; i < 20; i++)
            flag.Capture(1);
        Assert.True(flag.capture_percent == 100 && flag.owner == 2);
        flag.Capture(1);
        Assert.Equal(0, flag.owner);
        // The unowned partial value decays to 98.5 within 0.1 s. A value of -100 is left
        // untouched, so only progress short of full decays.
        Wait(0.1);
        Assert.Equal(98.5, flag.capture_percent, 3);
        flag.capture_percent = -100;
        Wait(0.1);
        Assert.Equal(-100, flag.capture_percent);
    }

    [Fact]
    public void ATieAtTheScoreLimitGoesToTeamOne()
    {
        Open("domination_mode");
        FlagManager flags = Get<FlagManager>("FlagManager");
        flags.max_score = 3;
        // Each team holds one flag from a score of 2 against a limit of 3, so both reach the limit
        // in the same update. The check that every score is 3 proves the tie happened.
        flags.scores[0] = flags.scores[1] = 2;
        Get<Flag>("Flag1").owner = 1;
        Get<Flag>("Flag2").owner = 2;
        Until(() => GameManager.Instance.winning_team != 0, 2);
        Assert.True(GameManager.Instance.winning_team == 1 && flags.scores.All(score => score == 3));
    }

    [Fact]
    public void AsteroidsHeadTheirWayAndShatterPastEitherBound()
    {
        Open("domination_mode");
        // The empty direction is the fourth case, and its velocity falls in the rightward ranges
        // checked below. Bounds of 100 keep all four rocks alive while their launch velocity is
        // read.
        string[] directions = { "up", "down", "left", "" };
        Asteroid[] rocks = directions.Select(direction =>
        {
            var rock = Object.Instantiate(Scenes.Prefab("SmallAsteroid"), Vector3.zero, Quaternion.identity).GetComponent<Asteroid>();
            rock.direction = direction;
            rock.x_destroy_pos = rock.y_destroy_pos = 100;
            return rock;
        }).ToArray();
        Wait(0.02);
        Vector2[] v = rocks.Select(rock => rock.GetComponent<Rigidbody2D>().velocity).ToArray();
        Assert.True(v[0].y >= 1 && v[0].y <= 5 && v[1].y >= -5 && v[1].y <= -1 && v[0].x >= -2 && v[0].x <= 1);
        Assert.True(v[2].x >= -5 && v[2].x <= -1 && v[3].x >= 1 && v[3].x <= 5 && v[3].y >= -2 && v[3].y <= 1);

        // A y of -101 is past the bound of 100, so rock 0 shatters and its collider goes off. The
        // point (-99, 99) is still inside, so rock 1 keeps its collider.
        rocks[0].transform.position = new Vector3(0, -101, 0);
        rocks[1].transform.position = new Vector3(-99, 99, 0);
        Wait(0.02);
        Assert.True(!rocks[0].GetComponent<Collider2D>().enabled && rocks[1].GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void AfterTheShowerTheSpawnerGoesBackToItsNormalPace()
    {
        Open("ReadyUp");
        Spawner spawner = Get<Spawner>("Spawner");
        spawner.maxSpawnWaitTime = 1;
        spawner.x_destroy_pos = spawner.y_destroy_pos = 1000;
        spawner.enabled = true;
        Transform folder = Find("Asteroids").transform;
        // After the 11th rock, the next six arrive within six 0.25 s gaps plus 0.01 s of slack.
        // The 18th then takes at least 0.5 s, showing that the shower pace has ended.
        Until(() => folder.childCount == 11);
        float showerStart = Time.time;
        Until(() => folder.childCount == 17);
        Assert.True(Time.time - showerStart <= 6 * 0.25f + 0.01f);
        float normal = Time.time;
        Until(() => folder.childCount == 18);
        Assert.True(Time.time - normal >= 0.5f);
    }

    [Fact]
    public void GravityPullsAsOneOverDistanceSummedOverEveryMass()
    {
        Open("domination_mode");
        ArtificialGrav gravity = Get<ArtificialGrav>("ArtificialGrav");
        // With the body at (2, 0), the mass at the origin pulls -1/2. The mass at (6, 0), 4 away,
        // pulls +1/4, so the sum is -0.25. A damping of 2 cuts this by a factor of four.
        gravity.point_masses.Clear();
        var body = new GameObject("Body");
        body.transform.position = new Vector3(2, 0, 0);
        gravity.AddPtMass(new GameObject("Near").transform);
        Assert.True(gravity.CalcGravForce(body.transform) == new Vector2(-0.5f, 0));
        var far = new GameObject("Far");
        far.transform.position = new Vector3(6, 0, 0);
        gravity.AddPtMass(far.transform);
        Assert.True(gravity.CalcGravForce(body.transform) == new Vector2(-0.25f, 0));
        gravity.grav_damping = 2;
        Assert.True(gravity.CalcGravForce(body.transform) == new Vector2(-0.0625f, 0));
    }

    [Theory]
    [InlineData("P1", "P2", "VictorySoviets")]
    [InlineData("P3", "P4", "VictoryUS")]
    public void TheEliminationRoundGoesOnUntilATeamsLastPlayerIsOut(string first, string last, string victory)
    {
        Open("planetoid");
        // Losing one player of the team keeps the round going. Losing its other player loads the
        // given victory scene.
        Find(first).SetActive(false);
        Wait(1);
        Assert.Equal("planetoid", Scene);
        Find(last).SetActive(false);
        Until(() => Scene == victory);
    }

    [Fact]
    public void TheTargetIgnoresAsteroidsNobodyShotAndDoesNotReflashForTheReady()
    {
        Open("ReadyUp");
        Text readyUpText = Get<Text>("ReadyUpText");
        readyUpText.enabled = true;
        // A rock nobody shot reaches the target but marks nobody ready, leaves the text shown and
        // is not consumed.
        Asteroid rock = Rock(0, 5);
        EngineHost.Touch(rock.gameObject, Find("Target"));
        Wait(0.04);
        Assert.True(!Get<ReadyUp>("Target").ready.Any(r => r) && readyUpText.enabled && rock.GetComponent<Collider2D>().enabled);

        // After pad 0 presses Menu, a rock shot by player 0 is consumed and hides the text, while
        // the target stays white.
        Tap(0, "Menu");
        Asteroid shot = Rock(0, 5);
        shot.ShotAsteroid(0);
        EngineHost.Touch(shot.gameObject, Find("Target"));
        Wait(0.04);
        Assert.True(Get<SpriteRenderer>("Target").color == Color.white && !readyUpText.enabled && !shot.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void ThePauseHighlightMovesOnlyAlongTheMenusLinks()
    {
        Open("domination_mode");
        Tap(0, "Menu");
        string[] buttons = { "Continue_Background", "Restart_Background", "Exit_Background" };
        // Single fails unless exactly one background is at full alpha.
        string Lit() => buttons.Single(b => Get<Image>(b).color.a == 1);
        Assert.Equal("Continue_Background", Lit());
        // Continue leads down to Exit, Exit leads right to Restart, and Restart leads left to Exit
        // and up to Continue. Every other press leaves the highlight in place.
        foreach (var (pad, lit) in new[] { ("DPadRight", "Continue"), ("DPadDown", "Exit"), ("DPadDown", "Exit"), ("DPadRight", "Restart"),
                                           ("DPadDown", "Restart"), ("DPadLeft", "Exit"), ("DPadRight", "Restart"), ("DPadUp", "Continue") })
        {
            Tap(0, pad);
            Assert.Equal(lit + "_Background", Lit());
        }
    }

    [Fact]
    public void TheClawTurnsBackAtItsRangeAndReturnsNoSlowerThanMinSpeed()
    {
        Open("domination_mode");
        Run("touch P1 Planetoid1", "stick 0 Right 1 1", "press 0 RightBumper", "wait 0.04");
        GameObject claw = Find("P1").transform.GetComponentInChildren<GravityGun>().claw_instance;
        Rigidbody2D body = claw.GetComponent<Rigidbody2D>();
        Assert.Equal(10, body.velocity.magnitude, 3);
        // After turning back, the claw's speed lies between 4.1 and 6.5 and follows its distance
        // to the parent within 0.2. It then settles at 4, and the claw is destroyed within 3 s.
        Until(() => body.velocity.magnitude < 10);
        Assert.InRange(body.velocity.magnitude, 4.1, 6.5);
        Assert.True(Mathf.Abs(Vector3.Distance(claw.transform.position, claw.transform.parent.position) - body.velocity.magnitude) < 0.2f);
        Until(() => body.velocity.magnitude < 4.01f);
        Assert.Equal(4, body.velocity.magnitude, 3);
        Until(() => claw == null, 3);
    }
}
