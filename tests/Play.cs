using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The tests share the engine's static state, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the example host does: its scene builders and its typed commands.
static class Play
{
    public static void Open(string scene)
    {
        Scenes.Boot(scene);
        EngineHost.Frame();
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line, TextWriter.Null);
    }

    public static void Wait(double seconds) => Run(FormattableString.Invariant($"wait {seconds}"));

    public static void Tap(int pad, string control) => Run($"press {pad} {control}", "wait 0.04", $"release {pad} {control}", "wait 0.04");

    // Runs frames until done holds, for at most max seconds.
    public static void Until(Func<bool> done, double max = 30)
    {
        for (int i = 0; i < max * 50 && !done(); i++)
            EngineHost.Frame();
        Xunit.Assert.True(done());
    }

    // A large asteroid that stays in bounds; still once it has started.
    public static Asteroid Rock(float x, float y)
    {
        var rock = UnityEngine.Object.Instantiate(Scenes.Prefab("LargeAsteroid"), new Vector3(x, y, 0), Quaternion.identity).GetComponent<Asteroid>();
        rock.x_destroy_pos = rock.y_destroy_pos = 100;
        EngineHost.Frame();
        rock.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        return rock;
    }

    // What the host's show prints for an object.
    public static string Show(string name)
    {
        var output = new StringWriter();
        Commands.Run("show " + name, output);
        return output.ToString();
    }

    public static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;

    public static GameObject Find(string name) => Commands.Find(name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static string Scene => SceneManager.GetActiveScene().name;

    // From the title, through ready-up, to a running domination round.
    public static void ToRound()
    {
        Open("TitleScreen");
        Tap(0, "Action1");
        Wait(3.5);
        for (int pad = 0; pad < 4; pad++)
            Tap(pad, "Menu");
        Until(() => Scene == "domination_mode");
    }
}
