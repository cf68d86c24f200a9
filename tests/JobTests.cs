using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// One test a job of the game, run as the example host runs it.
public class JobTests
{
    static Color Tint(string name) => Get<SpriteRenderer>(name).color;

    [Fact]
    public void IntroCinematicRunsItsStagesAndAStartsTheTitle()
    {
        Open("Cinematic");
        Get<Rigidbody2D>("Asteroid").velocity = Vector2.zero;
        // Kept from leaving the view, whose camera shake would stir the cinematic's camera.
        Get<PlayerDamage>("Astronaut").enabled = Get<PlayerDamage>("Cosmonaut").enabled = false;
        Camera cam = Camera.main;
        Until(() => Find("Astronaut").activeSelf);
        Assert.True(Get<Rigidbody2D>("RocketUSA").velocity == Vector2.zero && cam.transform.position.x == -11);
        Wait(5.1);
        Assert.Null(Find("RocketUSA"));
        Until(() => cam.transform.position.y < 2.4f);
        Until(() => cam.orthographicSize > 8.5f);
        Assert.True(Find("Cosmonaut").activeInHierarchy && Find("RocketSoviet").activeSelf);
        Assert.True(Get<Rigidbody2D>("Asteroid").velocity == Vector2.zero);
        Until(() => Get<Rigidbody2D>("Asteroid").velocity.magnitude > 0);
        Vector2 line = (Find("Astronaut").transform.position - Find("Asteroid").transform.position).normalized;
        Assert.True(Get<Rigidbody2D>("Asteroid").velocity == line * 15);
        Run("touch Asteroid Astronaut", "wait 0.3");
        Assert.Null(Find("Asteroid"));
        Assert.True(Get<Rigidbody2D>("Astronaut").velocity == line * 30);
        Assert.Equal(3, Get<PlayerMovement>("Cosmonaut").player_num);
        Run("touch Cosmonaut Planet", "wait 0.1");
        float size = cam.orthographicSize;
        Wait(0.1);
        Assert.True(cam.orthographicSize > size && Get<Rigidbody2D>("Cosmonaut").velocity == Vector2.zero);
        Tap(0, "Action1");
        Assert.Equal("TitleScreen", Scene);
    }

    [Fact]
    public void TitleAsteroidsSpinDownToTheirShadowsAndGoWithThem()
    {
        Open("TitleScreen");
        Wait(0.1);
        TitleAsteroid rock = Object.FindObjectOfType<TitleAsteroid>();
        GameObject shadow = rock.shadow;
        Assert.Equal(-10, shadow.transform.position.y);
        float angle = rock.transform.eulerAngles.z, distance = Vector3.Distance(rock.transform.position, shadow.transform.position);
        Wait(1);
        Assert.NotEqual(angle, rock.transform.eulerAngles.z);
        Assert.True(Vector3.Distance(rock.transform.position, shadow.transform.position) < distance);
        Until(() => rock == null);
        Assert.True(shadow == null);
    }

    [Fact]
    public void AOnTheTitleCurtainsEveryoneIntoReadyUp()
    {
        Open("TitleScreen");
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
        Wait(4.1);
        Assert.StartsWith("Aim with Right Stick.", instructions.text);
        Wait(4);
        Assert.True(!instructions.enabled && Get<Spawner>("Spawner").enabled && Get<Text>("ReadyUpText").enabled);

        Tap(0, "Menu");
        Assert.Equal("P1: Ready", Get<Text>("P1Ready").text);
        Assert.Equal(new Color(15 / 255f, 1, 0), Get<Text>("P1Ready").color);
        Asteroid rock = Rock(0, 5);
        rock.ShotAsteroid(2);
        EngineHost.Touch(rock.gameObject, Find("Target"));
        Wait(0.04);
        Assert.True(Get<ReadyUp>("Target").ready[2] && Tint("Target") == Color.red && !Get<Text>("ReadyUpText").enabled);
        Assert.Equal("P3: Ready", Get<Text>("P3Ready").text);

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
        Until(() => p1.GetComponent<PlayerDamage>().respawning);
        Wait(0.02);
        Assert.Equal(100, p1.transform.position.x);
        Assert.True(Get<Text>("GameInstruction").enabled);
        Wait(2.1);
        Assert.Equal(2, Resources.FindObjectsOfTypeAll<Rocket>().Count(r => r.gameObject.activeInHierarchy));
        Until(() => !p1.GetComponent<PlayerDamage>().respawning);
        Assert.True(Vector3.Distance(p1.transform.position, new Vector3(-5.8f, 4.3f)) < 0.1f);
        Assert.False(Get<Text>("GameInstruction").enabled);
        Assert.Contains(0.3f, Enumerable.Range(0, 10).Select(i => { Wait(0.02); return p1.GetComponent<SpriteRenderer>().color.a; }));

        foreach (string p in new[] { "P1", "P2", "P3", "P4" })
        {
            Find(p).transform.position = new Vector3(15, 8, 0);
            Get<Rigidbody2D>(p).velocity = Vector2.zero;
        }
        Wait(1);
        Assert.Equal(5, Camera.main.transform.position.x, 1);
        Assert.Equal(2.5, Find("ForeFrontStars").transform.position.x, 1);
    }
}
