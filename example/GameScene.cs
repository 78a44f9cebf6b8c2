/*
 * Assembles the Game scene and the Level1 scene from prefabs and objects built in code. Build
 * registers the traffic prefabs before CreateBotsOnWP loads "Car/Sedan". It builds the player
 * before the cameras, map and HUD that take its transform or call its methods, and hands the
 * player's Res_Car to Roads and CopCar so they share one instance. BuildLevel1 reuses CityPrefab,
 * RegisterTrafficResources and Roads around a camera car that owns its own Res_Car. The HUD wires
 * its buttons to PlayerBehaviour and GameController by method name.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Game scene (patrol, chase, arrest, horse, cameras, HUD) and the city it shares with Level1.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Layer of the city's Wall; the main camera's lineOfSightMask is 1 &lt;&lt; 8 = 256, which
    /// selects only this layer.
    /// </summary>
    public const int WallLayer = 8;

    public static void Build()
    {
        // Location and helpers first: the city must stand before the player's Optimizer wakes.
        InitScene initScene = Add<InitScene>(Obj("InitScene"));
        // Here the city becomes a prefab held by the location data, while BuildLevel1 leaves the
        // built city in the scene.
        initScene.locationData = new[] { new LocationData { levelPrefab = Prefab(CityPrefab()), skybox = new Material(new Shader()) { name = "CitySky" } } };
        GameObject environment = Obj("Environment");
        Add<Light>(environment, l => l.intensity = 1.2f);
        Add<init>(Obj("init"), i => i.prefab = Prefab(environment));
        Add<ON>(Obj("ON"));
        Add<SceneAdder>(Obj("SceneAdder"));
        // Must run before CreateBotsOnWP below, whose Resources.Load("Car/Sedan") reads what this
        // registers.
        RegisterTrafficResources();

        GameController game = Add<GameController>(Obj("GameController"));
        // Level1 is built with neededCriminals 1 and three patrol points, Level2 with 2 and four.
        game.levels = new[] { Prefab(LevelPrefab("Level1", 1, new[] { new Vector3(0, 0, 20), new Vector3(20, 0, 40), new Vector3(-20, 0, 40) })),
                              Prefab(LevelPrefab("Level2", 2, new[] { new Vector3(0, 0, 25), new Vector3(25, 0, 25), new Vector3(25, 0, -10), new Vector3(-15, 0, -10) })) };
        game.criminalsPrefabs = new[] { Prefab(CriminalPrefab()) };
        // criminalsToAchieve rises 0, 1, 3, 6 in array order.
        game.rangs = new[] { new Rang { criminalsToAchieve = 0, name = "Cadet" }, new Rang { criminalsToAchieve = 1, name = "Officer" },
                             new Rang { criminalsToAchieve = 3, name = "Sergeant" }, new Rang { criminalsToAchieve = 6, name = "Lieutenant" } };
        game.patrolPointParticles = Prefab(Obj("PatrolParticles"));

        // Built before the cameras and map, which take its transform as their target.
        PlayerBehaviour player = Player();
        GameObject camera = Obj("Main Camera", null, new Vector3(0, 1, -4), "MainCamera");
        Add<Camera>(camera);
        Add<AudioSource>(camera);
        Add<Cam>(camera, c => { c.target = player.transform; c.Switch = true; c.lineOfSightMask = 1 << WallLayer; });
        Add<GrayscaleEffect>(camera, g => { g.shader = new Shader { name = "Grayscale" }; g.textureRamp = new Texture { name = "GrayscaleRamp" }; g.rampOffset = 0.1f; });

        GameObject mapCamera = Obj("MapCamera", null, new Vector3(0, 50, 0));
        // Pitching 90 degrees turns the camera's forward axis straight down; with orthographicSize
        // 30 it covers 60 units vertically.
        mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Add<Camera>(mapCamera, c => { c.orthographic = true; c.orthographicSize = 30; });
        Add<MapCam>(mapCamera, m => m.target = player.transform);
        Add<MapNavigator>(Obj("MapNavigator"), m => { m.player = player.transform; m.iconDistance = 15; });

        // Tagged markers with no components, at the four corners 40 units out on each axis.
        foreach (Vector3 p in new[] { new Vector3(40, 0, 40), new Vector3(-40, 0, 40), new Vector3(40, 0, -40), new Vector3(-40, 0, -40) })
            Obj("CriminalTarget", null, p, "CriminalTarget");

        // The Res_Car that Player added, with botMax 6; the road spawner and the cop car both get
        // this same instance.
        Res_Car resCar = player.GetComponent<Res_Car>();
        Roads(resCar);
        Add<CreateBotsOnWP>(Obj("CreateBotsOnWP"), c => { c.cars = new[] { (GameObject)Resources.Load("Car/Sedan", typeof(GameObject)) }; c.k = 4; });
        // (60, 0, -60) is the first point of the city's point_car loop.
        CopCar(resCar, new Vector3(60, 0, -60));
        Hud(game, player);
    }

    /// <summary>Level1: the city with traffic around a camera car, seen from a touch-driven map camera.</summary>
    public static void BuildLevel1()
    {
        // Called without Prefab, so the city stays as ordinary scene objects at the origin.
        CityPrefab();
        ScreenScenes.Music("Music_play");
        RegisterTrafficResources();
        GameObject carObject = Obj("CamerasCar");
        Cameras cameras = Add<Cameras>(carObject);
        cameras.car_body = Obj("Body", carObject);
        cameras.car_salon = Obj("Salon", carObject);
        cameras.View = new[] { Obj("ViewBehind", carObject, new Vector3(0, 2, -6)), Obj("ViewInside", carObject, new Vector3(0, 1, 0)) };
        // The length of man equals botMax, as in Player's Res_Car and Res_Man.
        Res_Car resCar = Add<Res_Car>(carObject, r => { r.MakeBotArroundPlayer = true; r.botMax = 5; r.count2resp = 1; r.botAddDelay = 2; r.man = new int[5]; });
        Roads(resCar);
        // This scene's only camera; at orthographicSize 40 it shows 80 units vertically.
        GameObject mapCamera = Obj("MapCamera", null, new Vector3(0, 60, 0), "MainCamera");
        mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Add<Camera>(mapCamera, c => { c.orthographic = true; c.orthographicSize = 40; });
        Add<TouchCamera>(mapCamera);
    }

    static PlayerBehaviour Player()
    {
        GameObject go = Obj("Player", null, Vector3.zero, "Player");
        Add<Rigidbody>(go);
        Add<AudioSource>(go);
        // Centre (0, 1, 0) with height 2 puts the box from y 0 to 2, standing on the player's
        // origin.
        Box(go, new Vector3(1, 2, 1), false, new Vector3(0, 1, 0));
        GameObject humans = Obj("Humans", go), horses = Obj("Horses", go);
        GameObject horse = Obj("Horse", horses);
        PlayerBehaviour player = Add<PlayerBehaviour>(go);
        player.runSpeed = 4;
        player.rotateSpeed = 90;
        player.humans = new GameObject[3];
        player.horses = new GameObject[3];
        // Human i and horse model i share an index; the humans hang under Humans, the horse models
        // under the one ridden Horse.
        for (int i = 0; i < 3; i++)
        {
            player.humans[i] = Obj("Human" + i, humans);
            Add<Animator>(player.humans[i]);
            player.horses[i] = Obj("HorseModel" + i, horse);
            Add<Animator>(player.horses[i]);
        }
        player.walkController = new RuntimeAnimatorController { name = "Walk" };
        player.rideController = new RuntimeAnimatorController { name = "Ride" };
        player.attackEvent = new AnimationEvent { go = go, functionName = "Attack", delay = 0.3f };
        player.attackSound = Add<AudioSource>(Obj("AttackSound", go));

        // The ridden horse: its following and colliders are off until the rider dismounts.
        Add<Rigidbody>(horse);
        // Box returns the Collider, so the trigger can be disabled in the same statement.
        Box(horse, new Vector3(3, 2, 3), true).enabled = false;
        Add<NavMeshAgent>(horse, a => { a.enabled = false; a.stoppingDistance = 1.5f; });
        Add<RideableBehaviour>(horse, r => { r.enabled = false; r.slowSpeed = 4; r.highSpeed = 9; });

        GameObject arrow = Obj("Arrow", go, new Vector3(0, 3, 0));
        // ArrowBehaviour.Update copies color onto image every frame, so starting at
        // patrolArrowColor shows the arrow green; image is an Image added to this same Arrow
        // object.
        Add<ArrowBehaviour>(arrow, a =>
        {
            a.patrolArrowColor = new Color(0, 1, 0);
            a.arrestArrowColor = new Color(1, 0, 0);
            a.color = a.patrolArrowColor;
            a.image = Add<Image>(arrow);
        });

        Add<Res_Car>(go, r => { r.MakeBotArroundPlayer = true; r.botMax = 6; r.count2resp = 2; r.botAddDelay = 3; r.man = new int[6]; });
        // Each pedestrian bot comes from the Pedestrian prefab: an Animator, a NavMeshAgent and
        // Ai_Man.
        Add<Res_Man>(go, r => { r.MakeBotArroundPlayer = true; r.botMax = 6; r.radius = 20; r.botAddDelay = 1; r.man = new int[6]; r.bot = new[] { Prefab(Pedestrian()) }; });
        Add<Optimizer>(go, o => { o.dist = 900; o.steps = 3; });
        return player;
    }

    static GameObject LevelPrefab(string name, int neededCriminals, Vector3[] points)
    {
        GameObject level = Obj(name);
        LevelController controller = Add<LevelController>(level);
        // neededCriminals is written by name through reflection, so renaming that field breaks
        // this at runtime, not at compile time.
        Set(controller, "neededCriminals", neededCriminals);
        controller.startPosition = Obj("StartPosition", level).transform;
        for (int i = 0; i < points.Length; i++)
        {
            // Names count from 1 while i counts from 0; each point gets a 3x2x3 trigger, an Icon
            // child and a spawnPossibility of 1.
            GameObject point = Obj("PatrolPoint" + (i + 1), level, points[i]);
            Box(point, new Vector3(3, 2, 3), true);
            Add<Renderer>(Obj("Icon", point));
            Add<PatrolPoint>(point, p => p.spawnPossibility = 1f);
        }
        return level;
    }

    static GameObject CriminalPrefab()
    {
        GameObject go = Obj("Criminal");
        Add<NavMeshAgent>(go);
        Add<Rigidbody>(go);
        // The 4x2.5x4 trigger is wider than the renderer's 1x2x1 size.
        Box(go, new Vector3(4, 2.5f, 4), true);
        Add<Renderer>(go, r => r.size = new Vector3(1, 2, 1));
        GameObject model = Obj("Model", go);
        Add<Animator>(model);
        GameObject hips = Obj("Hips", model, new Vector3(0, 0.5f, 0));
        Add<Rigidbody>(hips);
        Add<CharacterJoint>(hips);
        Box(hips, new Vector3(0.3f, 0.3f, 0.3f), false);
        Add<Renderer>(Obj("Icon", go, new Vector3(0, 5, 0)));
        Add<CriminalBehaviour>(go);
        return go;
    }

    static GameObject Pedestrian()
    {
        GameObject go = Obj("Pedestrian");
        Add<Animator>(go);
        Add<NavMeshAgent>(go);
        Add<Ai_Man>(go);
        return go;
    }

    /// <summary>Buildings switched by the Optimizer, pedestrian points, a brake zone, cop route
    /// points and a wall on the camera's line-of-sight layer.</summary>
    static GameObject CityPrefab()
    {
        GameObject city = Obj("City");
        for (int i = 0; i < 8; i++)
        {
            // Buildings alternate sides by parity: i = 3 gives (12, 0, 45) and i = 4 gives (-12,
            // 0, 60).
            GameObject building = Obj("Building" + i, city, new Vector3(i % 2 == 0 ? -12 : 12, 0, i * 15), "Optimizer");
            Add<Renderer>(building, r => r.size = new Vector3(8, 10, 8));
        }
        for (int i = 0; i < 6; i++)
        {
            // x runs from -20 to 20 in steps of 8 and z cycles through 10, 20, 30; i = 4 gives
            // (12, 0, 20).
            GameObject point = Obj("ManPoint" + i, city, new Vector3(i * 8 - 20, 0, 10 + (i % 3) * 10), "ManPoint");
            Add<Renderer>(point);
            Add<Point>(point);
        }
        GameObject zone = Obj("BrakeZone", city, new Vector3(50, 0, 0));
        Box(zone, new Vector3(10, 4, 30), true);
        Add<breakzone>(zone);
        Vector3[] route = { new Vector3(60, 0, -60), new Vector3(60, 0, 60), new Vector3(-60, 0, 60), new Vector3(-60, 0, -60) };
        GameObject[] points = new GameObject[route.Length];
        // All points are created before any is linked, since each Point_car's next must reference
        // the following point.
        for (int i = 0; i < route.Length; i++)
        {
            points[i] = Obj("point_car", city, route[i]);
            Box(points[i], new Vector3(4, 4, 4), true);
        }
        for (int i = 0; i < route.Length; i++)
            Add<Point_car>(points[i], p => p.next = new[] { points[(i + 1) % route.Length] });
        GameObject wall = Obj("Wall", city, new Vector3(0, 1, -30));
        // Puts the wall on WallLayer so the main camera's lineOfSightMask includes it.
        wall.layer = WallLayer;
        Box(wall, new Vector3(40, 6, 1), false);
        return city;
    }

    /// <summary>The road loop: waypoints under spawnbotonwp, each leading to the next.</summary>
    static void Roads(Res_Car resCar)
    {
        GameObject traffic = Obj("Traffic");
        WP[] wps = new WP[12];
        for (int i = 0; i < wps.Length; i++)
        {
            // Twelve points 30 degrees apart on a circle of radius 50: i = 0 gives (0, 0, 50) and
            // i = 3 gives (50, 0, 0). In Level1, where the city stands at the origin, WP3 lies
            // inside the BrakeZone's box.
            float a = i * 2f * (float)System.Math.PI / wps.Length;
            wps[i] = Add<WP>(Obj("WP" + i, traffic, new Vector3(50 * Mathf.Sin(a), 0, 50 * Mathf.Cos(a)), "WP"));
        }
        // A second pass links each waypoint to the next once all exist; WP11 links back to WP0.
        for (int i = 0; i < wps.Length; i++)
            wps[i].next_wps = new System.Collections.Generic.List<Transform> { wps[(i + 1) % wps.Length].transform };
        Add<spawnbotonwp>(traffic, s => { s.maxbot = 4; s.RandomCount = 3; s.res_car = resCar; s.lowDist = 15; s.HightDist = 120; });
    }

    static void RegisterTrafficResources()
    {
        // Only the Police car is built with cop set.
        Resources.Register("Car/Sedan", Prefab(CarPrefab("Sedan", false)));
        Resources.Register("Car/Taxi", Prefab(CarPrefab("Taxi", false)));
        Resources.Register("Car/Police", Prefab(CarPrefab("Police", true)));
        Resources.Register("Explosion", Prefab(Obj("Explosion")));
    }

    static GameObject CarPrefab(string name, bool cop)
    {
        GameObject go = Obj(name, null, Vector3.zero, "car");
        Add<NavMeshAgent>(go);
        Box(go, new Vector3(2, 1.5f, 4), true);
        GameObject body = Obj("Body", go);
        Add<Rigidbody>(body);
        Add<NavMeshObstacle>(body, o => o.enabled = false);
        Add<Car>(go, c =>
        {
            c.cop = cop;
            // Non-cop cars return here, so they get no AudioSource and no Red or Blue children.
            if (!cop) return;
            c.migalka_sound = Add<AudioSource>(go);
            c.migalka_red = Obj("Red", go, new Vector3(-0.5f, 1.5f, 0));
            c.migalka_blue = Obj("Blue", go, new Vector3(0.5f, 1.5f, 0));
        });
        return go;
    }

    static void CopCar(Res_Car resCar, Vector3 position)
    {
        GameObject go = Obj("CopCar", null, position);
        Box(go, new Vector3(2, 1.5f, 4), true);
        Add<Ai_Car>(go, c =>
        {
            c.res_Car = resCar;
            c.car = Obj("Heading", go);
            // target is the route's second point; unlike CarPrefab's police car, both light
            // children get Light components.
            c.target = new Vector3(60, 0, 60);
            c.cop = true;
            c.migalka_sound = Add<AudioSource>(go);
            c.migalka_red = Obj("RedLight", go, new Vector3(-0.5f, 1.5f, 0));
            c.migalka_blue = Obj("BlueLight", go, new Vector3(0.5f, 1.5f, 0));
            Add<Light>(c.migalka_red);
            Add<Light>(c.migalka_blue);
        });
    }

    static void Hud(GameController game, PlayerBehaviour player)
    {
        GameObject canvas = Obj("HUD");
        UIController ui = Add<UIController>(canvas);
        GameObject gamePanel = Obj("panelGame", canvas), pause = Obj("panelPause", canvas), win = Obj("panelWin", canvas), lose = Obj("panelLose", canvas);
        // Game, Pause, Win and Lose each map to their own panel.
        ui.panels = new[] { new Panel { state = GameState.Game, panel = gamePanel }, new Panel { state = GameState.Pause, panel = pause },
                            new Panel { state = GameState.Win, panel = win }, new Panel { state = GameState.Lose, panel = lose } };
        // Written through Set, so these strings must match UIController's field names exactly.
        Set(ui, "criminalsCount", Label("txtPatrol", gamePanel, "Patrol"));
        Set(ui, "realCriminalsCount", Label("txtCriminals", gamePanel, ""));
        ui.currencyText = Label("txtCoins", gamePanel, "0");
        ui.rangText = Label("txtRank", gamePanel, "");
        ui.earnedText = Label("txtEarned", win, "");
        ui.newRangText = Label("txtNewRank", win, "");

        GameObject flash = Obj("Flash", canvas);
        Add<Image>(flash, i => i.color = new Color(1, 1, 1, 1));
        // The flash starts as an opaque white Image, and the attack button below starts its fader.
        fader flashFader = Add<fader>(flash, f => { f.intensity = 0.8f; f.speed = 1.5f; });

        Button attack = Btn("btnAttack", gamePanel, player, "StartAttack");
        GameObject cooldown = Obj("Cooldown", attack.gameObject);
        Add<Image>(cooldown, i => i.enabled = false);
        btnCd cd = Add<btnCd>(cooldown);
        // The attack button holds three persistent calls, added in this order: StartAttack on the
        // player, SetTimer(1) on the cooldown and StartFade on the flash.
        attack.onClick.AddPersistentCall(cd, "SetTimer", 1);
        attack.onClick.AddPersistentCall(flashFader, "StartFade");
        Set(ui, "attackButton", attack.gameObject);
        // The mount button starts inactive and the dismount button active; both call the player's
        // SwitchState.
        Set(ui, "mountButton", Inactive(Btn("btnMount", gamePanel, player, "SwitchState").gameObject));
        Set(ui, "dismountButton", Btn("btnDismount", gamePanel, player, "SwitchState").gameObject);
        Btn("btnJump", gamePanel, player, "HorseJump");
        // Pause and Resume pass the state's name as a string argument to ChangeState.
        Btn("btnPause", gamePanel, game, "ChangeState", "Pause");
        Btn("btnResume", pause, game, "ChangeState", "Game");
        Btn("btnReplay", pause, game, "Replay");
        Btn("btnPauseMenu", pause, game, "Menu");
        Btn("btnNextLevel", win, game, "NextLevel");
        Btn("btnWinMenu", win, game, "Menu");
        Btn("btnLoseReplay", lose, game, "Replay");
        Btn("btnLoseMenu", lose, game, "Menu");
    }
}
