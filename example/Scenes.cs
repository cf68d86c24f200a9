/*
 * The scenes, which are not written: Boot attaches four pads and builds the objects kept across
 * scenes and the prefabs, then opens the first scene; each scene's objects are built when
 * SceneManager loads it. Every object is built inactive and woken once its fields are set, as a
 * loaded scene has them. Sprites and clips are named blank placeholders.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static state ties the builders together. Boot fills prefabs and starts scene loads, Build runs
/// on each load, and every builder adds its parentless objects to roots for Wake to activate at the
/// end.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Templates by name, filled by MakePrefab and cleared on each Boot. Prefab throws
    /// KeyNotFoundException for a name not here, so it works only after BuildPrefabs.
    /// </summary>
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Parentless objects made since the last Wake, all still inactive. Removing one from here
    /// keeps it and its children inactive after Wake, and Root searches only this list.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Build has a case for each of these names, and Main refuses any other first scene.
    /// </summary>
    public static readonly string[] Names = { "TitleScreen", "Cinematic", "ReadyUp", "domination_mode", "planetoid", "VictoryUS", "VictorySoviets" };

    public static void Boot(string first = "TitleScreen")
    {
        EngineHost.Reset();
        // Detaching first matters because AttachDevice ignores pads past four. On a second Boot
        // the old pads would otherwise stay and the new ones be dropped.
        InputManager.DetachAll();
        for (int i = 0; i < 4; i++)
            InputManager.AttachDevice(new InputDevice());
        // Cleared so that a repeated Boot rebuilds every template under a new holder.
        prefabs.Clear();

        // This is the only object tagged MainCamera, which Camera.main looks up and Build resets
        // on every load.
        GameObject cam = Make("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        Object.DontDestroyOnLoad(cam);
        BuildPrefabs();

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        Make("GameEndedMessage", canvas.transform).AddComponent<Text>();
        GameObject fader = Make("Fader", canvas.transform);
        fader.AddComponent<Fader>();
        fader.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        // It is parented under the inactive Canvas, so it is active itself at once but active in
        // the hierarchy only when Canvas wakes. The x of -20 is a world position, which Make sets
        // after parenting.
        GameObject curtain = Make("USA_curtain", canvas.transform, "Untagged", -20);
        // Two sprites, flag0 and flag1, so SetImage takes index 0 or 1.
        curtain.AddComponent<TransitionFlag>().flag_images = Art("flag", 2);
        curtain.AddComponent<SpriteRenderer>();
        // A gravity scale of 0 keeps the stub's fixed step from pulling the body down at 9.81
        // units per second squared.
        curtain.AddComponent<Rigidbody2D>().gravityScale = 0;

        GameObject pause = Make("PauseCanvas");
        pause.AddComponent<Canvas>();
        foreach (string button in new[] { "Continue_Background", "Restart_Background", "Exit_Background" })
            Make(button, pause.transform).AddComponent<Image>();
        // Taken out of roots, so Wake leaves the pause canvas and its three buttons inactive.
        // GameManager only holds a reference to it.
        roots.Remove(pause);

        GameObject manager = Make("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        gm.canvas = canvas.GetComponent<Canvas>();
        gm.pause_canvas = pause.GetComponent<Canvas>();
        gm.background_music = new AudioClip("background_music");
        gm.usa_anthem = new AudioClip("usa_anthem");
        gm.soviet_anthem = new AudioClip("soviet_anthem");
        manager.AddComponent<Parallax>();
        manager.AddComponent<AudioSource>();

        // Opening a round directly is the developer's way in, as in the editor.
        if (first == "domination_mode" || first == "planetoid")
        {
            gm.debug_mode = true;
            gm.gameMode = first;
        }
        // Wakes everything built above except the pause canvas and the prefab holder.
        Wake();

        // Added before LoadScene so the first load is built too. From then on every scene load
        // runs Build.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        SceneManager.LoadScene(first);
    }

    public static GameObject Prefab(string name) => prefabs[name];

    /// <summary>
    /// The holder is kept across scenes and left out of Wake, so every template stays inactive in
    /// the hierarchy. Copies come from Object.Instantiate, as BuildCinematic makes its asteroid.
    /// </summary>
    static void BuildPrefabs()
    {
        GameObject holder = Make("Prefabs");
        Object.DontDestroyOnLoad(holder);
        roots.Remove(holder);

        // One broken-asteroid template serves all four sizes.
        GameObject broken = MakePrefab(holder, "BrokenAsteroid");
        broken.AddComponent<SpriteRenderer>();
        foreach (string size in new[] { "Small", "Medium", "Large", "XLarge" })
        {
            // Only these four sizes get the Asteroid tag. The title asteroids below stay Untagged
            // and have no collider.
            GameObject asteroid = MakePrefab(holder, size + "Asteroid", "Asteroid");
            asteroid.AddComponent<Asteroid>().destroyedAsteroid = broken;
            asteroid.AddComponent<Rigidbody2D>().gravityScale = 0;
            asteroid.AddComponent<Collider2D>();
            asteroid.AddComponent<SpriteRenderer>();
            asteroid.AddComponent<TrailRenderer>();
            asteroid.AddComponent<AudioSource>();
        }

        GameObject shadow = MakePrefab(holder, "Shadow");
        shadow.AddComponent<SpriteRenderer>();
        foreach (string size in new[] { "Small", "Medium", "Large", "XLarge" })
        {
            GameObject asteroid = MakePrefab(holder, size + "TitleAsteroid");
            asteroid.AddComponent<TitleAsteroid>().shadow = shadow;
            asteroid.AddComponent<Rigidbody2D>().gravityScale = 0;
            asteroid.AddComponent<SpriteRenderer>();
        }

        GameObject rope = MakePrefab(holder, "Rope");
        rope.AddComponent<SpriteRenderer>();
        GameObject claw = MakePrefab(holder, "Claw");
        Claw c = claw.AddComponent<Claw>();
        c.rope = rope;
        c.closed_claw_sprite = new Sprite("closed_claw");
        claw.AddComponent<Rigidbody2D>().gravityScale = 0;
        // A trigger collider, unlike the solid ones on the asteroids.
        claw.AddComponent<Collider2D>().isTrigger = true;
        claw.AddComponent<SpriteRenderer>();

        GameObject indicator = MakePrefab(holder, "Indicator");
        indicator.AddComponent<Indicator>();
        indicator.AddComponent<SpriteRenderer>();
        indicator.AddComponent<Rigidbody2D>().gravityScale = 0;

        GameObject rocket = MakePrefab(holder, "Rocket");
        rocket.AddComponent<Rocket>();
        rocket.AddComponent<SpriteRenderer>();
        rocket.AddComponent<Rigidbody2D>().gravityScale = 0;
    }

    /// <summary>
    /// A repeated name overwrites the entry, so Prefab returns the last template made under it.
    /// </summary>
    static GameObject MakePrefab(GameObject holder, string name, string tag = "Untagged")
    {
        prefabs[name] = Make(name, holder.transform, tag);
        return prefabs[name];
    }

    // One builder for a player in every scene; on_surface only where it starts on a planet.
    public static GameObject Player(int num, Transform parent, float x, float y, bool onSurface)
    {
        // num 0 to 3 gives P1 to P4. The player is placed at world x, y, and when it has a parent
        // it stays out of roots and wakes with that parent. Prefabs must already be built, or the
        // Prefab calls below throw.
        GameObject p = Make("P" + (num + 1), parent, "Player", x, y);
        PlayerMovement movement = p.AddComponent<PlayerMovement>();
        movement.player_num = num;
        movement.move_speed = 10;
        movement.air_strafe = 0.5f;
        movement.normal_sprite = new Sprite("astronaut");
        movement.stunned_sprite = new Sprite("astronaut_stunned");
        movement.on_surface = onSurface;

        PlayerDamage damage = p.AddComponent<PlayerDamage>();
        damage.indicator_prefab = Prefab("Indicator");
        // Root finds Indicators only if this scene's builder made it before this call. Otherwise
        // the folder is null, as in Cinematic.
        damage.indicator_folder = Root("Indicators");
        damage.indicator_images = Art("indicator", 2);

        PlayerStatus status = p.AddComponent<PlayerStatus>();
        // num 0 and 1 are team 1, and num 2 and 3 are team 2. So num 2 makes P3 on team 2, with
        // images P3Health1 to P3Health4.
        status.team_num = num < 2 ? 1 : 2;
        status.healthStatus = new Image[4];
        for (int i = 0; i < 4; i++)
            status.healthStatus[i] = Make(p.name + "Health" + (i + 1), p.transform).AddComponent<Image>();

        RocketRespawn respawn = p.AddComponent<RocketRespawn>();
        respawn.rocket_prefab = Prefab("Rocket");
        respawn.usa_rocket_sprite = new Sprite("usa_rocket");
        respawn.soviet_rocket_sprite = new Sprite("soviet_rocket");

        p.AddComponent<Rigidbody2D>();
        p.AddComponent<Collider2D>();
        p.AddComponent<SpriteRenderer>();
        p.AddComponent<Animator>();
        p.AddComponent<TrailRenderer>();

        GameObject gun = Make("Gun", p.transform, "Gun");
        // This is set after Make placed the gun at the world origin, so the gun sits 0.45 to the
        // player's right wherever the player stands.
        gun.transform.localPosition = new Vector3(0.45f, 0, 0);
        gun.AddComponent<GravityGun>().claw_prefab = Prefab("Claw");
        gun.AddComponent<SpriteRenderer>();
        return p;
    }

    /// <summary>
    /// Runs on every scene load. A name with no case still gets the camera reset and a Wake.
    /// </summary>
    static void Build(string scene)
    {
        // Each scene's camera: the main one is kept, and set back to the scene's view here.
        Camera cam = Camera.main;
        // Cinematic is framed at half the size of the others, 5 against 10.
        cam.orthographicSize = scene == "Cinematic" ? 5 : 10;
        cam.transform.position = new Vector3(0, 0, -20);

        switch (scene)
        {
            case "TitleScreen":
                TitleSpawner titleSpawner = Make("TitleSpawner", null, "Untagged", 0, 12).AddComponent<TitleSpawner>();
                titleSpawner.smallAsteroid = Prefab("SmallTitleAsteroid");
                titleSpawner.mediumAsteroid = Prefab("MediumTitleAsteroid");
                titleSpawner.largeAsteroid = Prefab("LargeTitleAsteroid");
                titleSpawner.XlargeAsteroid = Prefab("XLargeTitleAsteroid");
                titleSpawner.spawnValue = 9;
                titleSpawner.maxSpawnWait = 2;
                // Left Untagged, so Camera.main still finds the kept main camera and not this one.
                GameObject fly = Make("FlyCamera");
                fly.AddComponent<Camera>();
                fly.AddComponent<CameraScroll>();
                break;
            case "Cinematic":
                BuildCinematic();
                break;
            case "ReadyUp":
                BuildReadyUp();
                break;
            case "domination_mode":
            case "planetoid":
                BuildRound(scene == "planetoid");
                break;
            case "VictoryUS":
            case "VictorySoviets":
                Make("Stars").AddComponent<ScrollingObject>();
                Make("StarsAdjacent").AddComponent<ScrollingAdjacent>();
                // Each Wake empties roots, so here it holds only Stars and StarsAdjacent. Both get
                // a gravity-free body and a renderer.
                foreach (GameObject stars in roots)
                {
                    stars.AddComponent<Rigidbody2D>().gravityScale = 0;
                    stars.AddComponent<SpriteRenderer>();
                }
                break;
        }
        Wake();
    }

    static void BuildCinematic()
    {
        GameObject rocketUsa = Make("RocketUSA", null, "Untagged", -11, -8);
        GameObject rocketSoviet = Make("RocketSoviet", null, "Untagged", 4, -7);
        foreach (GameObject rocket in new[] { rocketUsa, rocketSoviet })
        {
            rocket.AddComponent<Rigidbody2D>().gravityScale = 0;
            rocket.AddComponent<SpriteRenderer>();
        }
        // Player 1 makes P2 on team 1, which is then renamed. It is parented to the Soviet rocket
        // and switched off itself, so activating the rocket alone doesn't show it.
        GameObject cosmonaut = Player(1, rocketSoviet.transform, 4, -6, false);
        cosmonaut.name = "Cosmonaut";
        cosmonaut.SetActive(false);
        GameObject astronaut = Player(0, null, -8, 4, false);
        astronaut.name = "Astronaut";
        // It floats where it shows until the push moves it.
        astronaut.GetComponent<Rigidbody2D>().isKinematic = true;
        // Both are left out of Wake, so the Soviet rocket, the cosmonaut inside it and the
        // astronaut stay inactive until something activates them.
        roots.Remove(rocketSoviet);
        roots.Remove(astronaut);

        // A copy of the LargeAsteroid template at (6, -4), carrying the template's Asteroid
        // script, body, collider, trail and audio.
        GameObject asteroid = Object.Instantiate(Prefab("LargeAsteroid"), new Vector3(6, -4, 0), Quaternion.identity);
        asteroid.name = "Asteroid";
        // Bounds it can't reach before it is flung; its hit on the astronaut is a declared contact.
        asteroid.GetComponent<Asteroid>().x_destroy_pos = 100;
        asteroid.GetComponent<Asteroid>().y_destroy_pos = 100;

        Make("ArtificialGrav").AddComponent<ArtificialGrav>();
        // It does not orbit, so no Center is needed. Its Surface sits at (12, 3).
        Planet("Planet", 12, 6, false);

        Cinematic cinematic = Make("Cinematic").AddComponent<Cinematic>();
        cinematic.main = Camera.main;
        cinematic.rocket_usa = rocketUsa;
        cinematic.rocket_soviet = rocketSoviet;
        cinematic.astronaut = astronaut;
        cinematic.cosmonaut = cosmonaut;
        cinematic.asteroid = asteroid;
        cinematic.title = Label("Title", "");
        cinematic.names1 = Label("Names1", "");
        cinematic.names2 = Label("Names2", "");

        GameObject start = Make("StartGame");
        start.AddComponent<StartGame>();
        start.AddComponent<ChangeScene>().scene = "TitleScreen";
    }

    /// <summary>
    /// Asteroids, Indicators and MeteorShowerText must be made before the players and the spawner,
    /// because Root only finds objects from this build. Without MeteorShowerText the Spawner call
    /// throws NullReferenceException, and without Indicators the players get a null
    /// indicator_folder.
    /// </summary>
    static void BuildReadyUp()
    {
        Make("MeteorShowerText").AddComponent<Animation>();
        Make("Asteroids");
        Make("Indicators");
        GameObject ground = Planet("Ground", 0, -10, false);
        float[] spots = { -3, -1, 1, 3 };
        // Players 0 to 3 stand at x -3, -1, 1 and 3 with y -6. They are parented to Ground and
        // marked as on its surface.
        for (int i = 0; i < 4; i++)
            Player(i, ground.transform, spots[i], -6, true);
        Make("ArtificialGrav").AddComponent<ArtificialGrav>();

        // This Text is built disabled and is handed both to ReadyUp and to Instructions.
        Text readyUpText = Label("ReadyUpText", "Shoot the target or press START to ready up", false);
        GameObject target = Make("Target", null, "Target", 0, 5);
        ReadyUp readyUp = target.AddComponent<ReadyUp>();
        readyUp.p1_ready = Label("P1Ready", "P1: Not Ready");
        readyUp.p2_ready = Label("P2Ready", "P2: Not Ready");
        readyUp.p3_ready = Label("P3Ready", "P3: Not Ready");
        readyUp.p4_ready = Label("P4Ready", "P4: Not Ready");
        readyUp.readyUp = readyUpText;
        target.AddComponent<SpriteRenderer>();
        target.AddComponent<Collider2D>().isTrigger = true;

        Instructions instructions = Make("Instructions").AddComponent<Instructions>();
        instructions.gameObject.AddComponent<Text>().text = "Move with Left Stick. \n Jump with A.";
        instructions.readyUp = readyUpText;
        instructions.spawner = Spawner("Spawner", 0, 11, "x", "down");
        // The spawner is built disabled and is reached only through Instructions.
        instructions.spawner.enabled = false;
    }

    /// <summary>
    /// elimination is true for planetoid and false for domination_mode.
    /// </summary>
    static void BuildRound(bool elimination)
    {
        Make("ArtificialGrav").AddComponent<ArtificialGrav>();
        // Center comes before the planets, because Planet looks it up with Root for the orbiting
        // ones.
        Make("Center");
        Make("MeteorShowerText").AddComponent<Animation>();
        Make("Asteroids");
        Make("Indicators");
        Vector2[] at = { new Vector2(-6, 1), new Vector2(6.5f, -1), new Vector2(0, 6) };
        for (int i = 0; i < 3; i++)
        {
            string n = (i + 1).ToString();
            // Planetoid1 at (-6, 1) and Planetoid2 at (6.5, -1) orbit Center, and Planetoid3 at
            // (0, 6) does not. In planetoid the flag steps below are skipped.
            GameObject planet = Planet("Planetoid" + n, at[i].x, at[i].y, i < 2);
            if (elimination)
                continue;
            GameObject pole = Make("Flagpole" + n);
            pole.AddComponent<Flagpole>().planet = planet.transform;
            GameObject flag = Make("Flag" + n, pole.transform);
            // Four sprites per flag, for example flag2_0 to flag2_3 for the second flag.
            flag.AddComponent<Flag>().flag_sprites = Art("flag" + n + "_", 4);
            flag.AddComponent<SpriteRenderer>();
            planet.GetComponent<Planetoid>().flag = flag.GetComponent<Flag>();
        }

        GameObject spawn = Make("InitialSpawn");
        spawn.AddComponent<InitialSpawn>();
        // One row per player. P1 and P2 start near (-5.7, 4.2) and P3 and P4 near (6.4, -3.85), so
        // each team starts together.
        float[,] spots = { { -5.8f, 4.3f }, { -5.6f, 4.1f }, { 6.3f, -3.7f }, { 6.5f, -4.0f } };
        for (int i = 0; i < 4; i++)
        {
            GameObject player = Player(i, spawn.transform, spots[i, 0], spots[i, 1], false);
            player.GetComponent<PlayerMovement>().in_planetoid = elimination;
            // The elimination scene has its players set on the GameManager, as in the editor.
            if (elimination)
                GameManager.Instance.players[i] = player;
        }
        GameObject instruction = Make("GameInstruction");
        instruction.AddComponent<Text>().text = "Capture the flags!";
        instruction.AddComponent<GameInstruction>();
        Make("ForeFrontStars").AddComponent<ForeFrontStarMovement>();
        // The axis and direction are passed on as strings: x and down for the top spawner, y and
        // right for the left one.
        Spawner("TopSpawner", 0, 11, "x", "down");
        Spawner("LeftSpawner", -19, 0, "y", "right");
        // A trigger tagged Destroyer, 40 units right of the origin.
        Make("Destroyer", null, "Destroyer", 40, 0).AddComponent<Collider2D>().isTrigger = true;

        // The planetoid round gets a 32-edge ring of radius 25 and a KillZone, then returns here.
        // So DestroyZone, FlagManager and UIJuice exist only in domination_mode.
        if (elimination)
        {
            GameObject annulus = Make("Annulus");
            annulus.AddComponent<EdgeCollider2D>();
            InvertedAnnulus ring = annulus.AddComponent<InvertedAnnulus>();
            ring.NumEdges = 32;
            ring.Radius = 25;
            GameObject kill = Make("KillZone", null, "Untagged", 0, -40);
            kill.AddComponent<DestroyAsteroid>();
            kill.AddComponent<Collider2D>().isTrigger = true;
            return;
        }

        GameObject zone = Make("DestroyZone", null, "Untagged", 0, -40);
        zone.AddComponent<DestroyAsteroids>();
        zone.AddComponent<Collider2D>().isTrigger = true;
        FlagManager flags = Make("FlagManager", null, "Flag Manager").AddComponent<FlagManager>();
        flags.us_score_message = Make("USScore").AddComponent<Slider>();
        flags.soviet_score_message = Make("SovietScore").AddComponent<Slider>();
        UIJuice juice = Make("UIJuice").AddComponent<UIJuice>();
        juice.usa_particles = Make("USAParticles").AddComponent<ParticleSystem>();
        juice.soviet_particles = Make("SovietParticles").AddComponent<ParticleSystem>();
        juice.rocket = Make("EndRocket", null, "Untagged", 0, 8).AddComponent<Image>();
        // UIJuice gets the same two Slider objects that FlagManager holds, not copies.
        juice.us_score_slider = flags.us_score_message;
        juice.soviet_score_slider = flags.soviet_score_message;
    }

    /// <summary>
    /// Tagged Planetoid, with sprites planet0 to planet4. When orbits is true and no Center root
    /// exists, orbital_center is null. The planet's own collider is a trigger, while the child
    /// Surface, 3 units below, is solid.
    /// </summary>
    static GameObject Planet(string name, float x, float y, bool orbits)
    {
        GameObject planet = Make(name, null, "Planetoid", x, y);
        Planetoid planetoid = planet.AddComponent<Planetoid>();
        planetoid.planet_sprites = Art("planet", 5);
        if (orbits)
            planetoid.orbital_center = Root("Center");
        planet.AddComponent<Collider2D>().isTrigger = true;
        planet.AddComponent<SpriteRenderer>();
        Make("Surface", planet.transform, "Surface", x, y - 3).AddComponent<Collider2D>();
        return planet;
    }

    /// <summary>
    /// Shared settings for every asteroid spawner. Root("MeteorShowerText") is dereferenced, so
    /// that root must exist in the current build or this throws. asteroidFolder is null if there is
    /// no Asteroids root.
    /// </summary>
    static Spawner Spawner(string name, float x, float y, string axis, string direction)
    {
        Spawner spawner = Make(name, null, "Untagged", x, y).AddComponent<Spawner>();
        spawner.smallAsteroid = Prefab("SmallAsteroid");
        spawner.mediumAsteroid = Prefab("MediumAsteroid");
        spawner.largeAsteroid = Prefab("LargeAsteroid");
        spawner.xlargeAsteroid = Prefab("XLargeAsteroid");
        spawner.asteroidFolder = Root("Asteroids");
        spawner.spawnAxis = axis;
        spawner.direction = direction;
        spawner.spawnValue = 8;
        spawner.maxSpawnWaitTime = 2;
        spawner.showerFactor = 4;
        spawner.MeteorShowerText = Root("MeteorShowerText").gameObject;
        spawner.meteorsBeforeShower = 10;
        spawner.maxShowerMeteors = 5;
        spawner.x_destroy_pos = 20;
        spawner.y_destroy_pos = 12;
        return spawner;
    }

    /// <summary>
    /// A parentless Text, so it wakes with the rest of the build.
    /// </summary>
    static Text Label(string name, string text, bool enabled = true)
    {
        Text label = Make(name).AddComponent<Text>();
        label.text = text;
        label.enabled = enabled;
        return label;
    }

    /// <summary>
    /// Names are the base plus an index from 0, so Art("planet", 5) gives planet0 to planet4.
    /// </summary>
    static Sprite[] Art(string name, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
            sprites[i] = new Sprite(name + i);
        return sprites;
    }

    // An object kept asleep until Wake: a root is woken with its children at the end of the build.
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float x = 0, float y = 0)
    {
        // The object is deactivated before it is parented and positioned, and the position is set
        // in world space after parenting. A child turns active itself at once but is active in the
        // hierarchy only when its root wakes. A root stays off and joins roots.
        var go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        go.SetActive(parent != null);
        if (parent == null)
            roots.Add(go);
        return go;
    }

    /// <summary>
    /// Searches only roots not yet woken, so it finds objects from the current build and returns
    /// null for anything else, including every child.
    /// </summary>
    static Transform Root(string name) => roots.Find(r => r.name == name)?.transform;

    /// <summary>
    /// Iterates a copy, so adding to roots during activation can't break the loop. Objects added
    /// that way are cleared without being woken.
    /// </summary>
    static void Wake()
    {
        foreach (GameObject root in roots.ToArray())
            root.SetActive(true);
        roots.Clear();
    }
}
