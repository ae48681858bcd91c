/*
 * Scenes keeps the shared clock Now and the list of watches, and builds each scene from
 * GameObjects and the game's components, with their fields set in code. A play first calls a
 * builder, which calls Reset so the engine, watches and clock start empty. It then registers
 * watches and calls Run. Run steps Engine.Frame by Dt, advances Now, evaluates every watch in the
 * order added and prints the lines they return, and it stops early once its condition holds. Watch
 * and Trend return a line only on a change, so the output lists changes, not frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlpacaSound;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Unity's part: each scene built from the game's classes as a designer would in the editor, and the frames run.
public static class Scenes
{
    /// <summary>
    /// One frame is 0.02 s, so 50 frames make a second.
    /// </summary>
    public const float Dt = 0.02f;
    /// <summary>
    /// Only Run advances this, and Reset sets it back to 0.
    /// </summary>
    public static float Now;
    /// <summary>
    /// Each watch returns the line to print after a frame, or null when nothing changed.
    /// </summary>
    private static readonly List<Func<string>> Watches = new List<Func<string>>();

    // the level captions, each with its starter
    public static readonly Dictionary<string, Action<GameObject>> Starters = new Dictionary<string, Action<GameObject>>
    {
        { "HelloWorld", g => g.AddComponent<HelloWorldNarrativeSequenceStarter>() },
        { "HideInBys", g => g.AddComponent<HideInBys>() },
        { "MustEat", g => g.AddComponent<MustEat>().Text = "Must eat before sunrise" },
        { "Scene_2", g => g.AddComponent<Scene_2Narative>() },
        { "Scene_3", g => g.AddComponent<Scene_3Narative>() },
        { "Scene_4", g => g.AddComponent<Scene_4Narative>() },
        { "Scene_6", g => g.AddComponent<Scene_6_Narative>() },
    };

    public static NarrativePlayer Caption(Action<GameObject> starter, bool zoom = false)
    {
        // Each caption starts in an empty scene at time 0.
        Reset();
        var go = Make("Caption", 0f, 2f);
        var player = go.AddComponent<NarrativePlayer>();
        // The text is a child of the caption, and both sit at y 2.
        player.linkedTextField = Make("Text", 0f, 2f, go.transform).AddComponent<Text>();
        if (zoom)
        {
            go.AddComponent<ZoomInOutAppearence>();
        }
        else
        {
            go.AddComponent<AlphaInOutAppearence>();
        }
        // The starter is null for a caption whose sequence the caller starts itself.
        if (starter != null)
        {
            starter(go);
        }
        return player;
    }

    public static void Street()
    {
        Town(-1f);
        Building("house", 5f);
        Building("barn", 7f);
        // Three guys stand at x 1, 2 and 3, facing left toward the player at x -1.
        for (var i = 0; i < 3; i++)
        {
            Guy("guy" + (i + 1), 1f + i, "AIIdle", Townsman(-1));
        }
        var spawner = Make("Spawner", 8f, 0.5f).AddComponent<GuysSpawner>();
        // The spawner's prefab is one more guy built the same way.
        spawner.Prefab = Engine.Prefab(Guy("guy", 0f, "AIIdle", Townsman(-1)).gameObject);
        spawner.SpawnRate = new Vector2(1f, 2f);
        spawner.MaxCount = 3;
        var sign = Make("Sign", -3.5f, 0f);
        // The board is a child of the sign, and the sign's AppearNearPlayer gets the board as the
        // object it shows or hides.
        sign.AddComponent<AppearNearPlayer>().go = Make("Board", -3.5f, 1f, sign.transform);
        Make("Level", 0f, 0f).AddComponent<LevelSettings>().BatAvailable = true;
        var clouds = Make("Clouds", 0f, 3f).AddComponent<CloudControl>();
        clouds.StartPoint = Make("Start", -4f, 3f, clouds.transform).transform;
        clouds.MoonPosition = Make("Moon", 2f, 3.5f, clouds.transform).transform;
        clouds.RangeX = new Vector2(-1f, 1f);
        clouds.RangeY = new Vector2(-0.3f, 0.3f);
        clouds.TimeMin = 2f;
        clouds.TimeMax = 4f;
    }

    public static void Shooters()
    {
        Town(-1f);
        for (var i = 0; i < 2; i++)
        {
            // The shooters stand at x 2 and 2.8, facing left, and each has a gun point 0.3 up as
            // its child.
            Guy("shooter" + (i + 1), 2f + i * 0.8f, "AiIdleAlert", g =>
            {
                g.AddComponent<AiIdleAlert>().Direction = -1;
                g.AddComponent<AIShoot>().ShootPOsition = Make("Gun", g.transform.position.x, 0.3f, g.transform).transform;
            });
        }
    }

    public static void Boss()
    {
        Town(-2f);
        Building("crypt", -6f);
        var boss = Guy("boss", 2f, "BossIdle", g =>
        {
            g.AddComponent<BossIdle>().Direction = -1;
            // The boss gets MaxHealth 3; the three townsmen placed below are the ones the boss
            // play throws at it.
            g.AddComponent<BossChase>().MaxHealth = 3f;
            g.AddComponent<BossDie>();
        });
        boss.NoticeDistance = 2f;
        for (var i = 0; i < 3; i++)
        {
            // The townsmen stand at x 4, 4.8 and 5.6, facing right.
            Guy("guy" + (i + 1), 4f + i * 0.8f, "AIIdle", Townsman(1));
        }
        var ui = Make("BossUI", 0f, 0f).AddComponent<BOSSUI>();
        ui.HpSlider = Make("HpSlider", 0f, 0f, ui.transform).AddComponent<Slider>();
        Make("Fill", 0f, 0f, ui.HpSlider.transform).AddComponent<Image>();
        Make("Label", 0f, 0f, ui.HpSlider.transform).AddComponent<Text>().text = "Boss";
        ui.WonText = Make("WonText", 0f, 0f, ui.transform).AddComponent<Text>();
        ui.WonText.text = "You won";
        // The won text starts fully transparent.
        ui.WonText.color = new Color(1f, 1f, 1f, 0f);
        Make("Fade", 0f, 0f).AddComponent<ScreenFade>().Image = Make("Black", 0f, 0f).AddComponent<Image>();
        Make("Next", 0f, 0f).AddComponent<NextScene>().Name = "Level7";
    }

    // ground, sounds, pool, the player and the camera that follows it
    private static void Town(float playerX)
    {
        // Every town scene starts from an empty engine and a clock at 0.
        Reset();
        var ground = Make("Ground", 0f, -1f).AddComponent<BoxCollider2D>();
        // At y -1, with height 1 and offset 0.5, the ground's top is -1 + 0.5 + 0.5 = 0.
        // CharacterController2D lands characters on that height, so everything made at y 0 stands
        // on the ground.
        ground.size = new Vector2(60f, 1f);
        ground.offset = new Vector2(0f, 0.5f);
        var audio = Make("AudioManager", 0f, 0f);
        audio.AddComponent<AudioManager>();
        // Each sound name gets its own AudioSource child under the audio manager.
        foreach (var sound in new[] { "hit", "shoot", "enter", "exit", "bossDie" })
        {
            Make(sound, 0f, 0f, audio.transform).AddComponent<AudioSource>();
        }
        var bullet = Engine.Prefab(Make("Bullet", 0f, 0f));
        bullet.AddComponent<Bullet>();
        Box(bullet, 0.1f, true);
        var pool = Make("Pool", 0f, 0f).AddComponent<GameObjectPool>();
        // The pool finds a prefab by its name, so these names are the types it can be asked for:
        // "Bullet", "Cloud" and "BloodSplaterOnce".
        pool.Prefabs = new[] { bullet, Blank("Cloud"), Blank("BloodSplaterOnce") };

        var player = Make("Player", playerX, 0f);
        player.AddComponent<PlayerController>();
        player.AddComponent<CharacterController2D>().RunSpeed = 2.5f;
        // The player's box is solid, so other characters' movers can land on it; the sensor below
        // is a trigger, so they skip it.
        Box(player, 0.3f, false);
        var sensor = Make("Sensor", playerX, 0f, player.transform);
        // The sensor is a wider trigger box on a child, carrying the helper that relays its
        // contacts to the player's mover.
        Box(sensor, 1.2f, true);
        sensor.AddComponent<CC2DTriggerHelper>();

        var camera = Make("Camera", playerX, 0.5f);
        camera.AddComponent<Camera>();
        var control = camera.AddComponent<CameraControl>();
        control.Target = player.transform;
        // MinY 0.5 is also the camera's starting height, which Program reads as steady.
        control.MinY = 0.5f;
        control.MaxY = 3f;
        camera.AddComponent<CameraMoonCorrection>();
        camera.AddComponent<RetroPixel>();
    }

    private static Action<GameObject> Townsman(int direction)
    {
        return g =>
        {
            g.AddComponent<AIIdle>().Direction = direction;
            g.AddComponent<AIHide>();
        };
    }

    private static AIController Guy(string name, float x, string start, Action<GameObject> behaviours)
    {
        var go = Make(name, x, 0f);
        // The Enemy tag is set before any component is added.
        go.tag = "Enemy";
        go.AddComponent<CharacterController2D>();
        Box(go, 0.3f, false);
        var controller = go.AddComponent<AIController>();
        // The behaviour to start with is given by its type name.
        controller.StartBehaviour = start;
        controller.Animator = go.AddComponent<Animator>();
        controller.Sprite = Make("Sprite", x, 0f, go.transform).AddComponent<SpriteRenderer>();
        controller.Stars = Make("Stars", x, 0.6f, go.transform);
        // The behaviours are added last, after the controller's fields are set.
        behaviours(go);
        return controller;
    }

    private static void Building(string name, float x)
    {
        var go = Make(name, x, 0f);
        go.tag = "Building";
        // The building has a trigger box, so characters pass through it instead of landing on it.
        Box(go, 1f, true);
        var building = go.AddComponent<Building>();
        building.SR = go.AddComponent<SpriteRenderer>();
        // The sprites are named, so a watch on the renderer's sprite name prints Full or Empty.
        building.Full = new Sprite { name = "Full" };
        building.Empty = new Sprite { name = "Empty" };
        building.Entrance = Make("Entrance", x, 0f, go.transform).transform;
    }

    // missing art: a blank sprite
    private static GameObject Blank(string name)
    {
        var go = Engine.Prefab(Make(name, 0f, 0f));
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return go;
    }

    private static void Box(GameObject go, float width, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        // The height is 1.6 times the width, and the centre is raised by half the height, so the
        // box's bottom sits at the object's y. A width of 0.3 gives a box 0.48 high, centred 0.24
        // up.
        box.size = new Vector2(width, width * 1.6f);
        box.offset = new Vector2(0f, width * 0.8f);
        box.isTrigger = trigger;
    }

    private static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var go = new GameObject(name);
        // The parent is set before the position, and the position is in world space, so children
        // are placed at world coordinates such as the shooter's x.
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    public static void Reset()
    {
        Engine.Clear();
        Watches.Clear();
        Now = 0f;
    }

    // runs frames for up to that long, or until the condition holds; true if it came to hold
    public static bool Run(float seconds, Func<bool> until = null, params KeyCode[] released)
    {
        // Stopping half a frame short keeps float drift from adding a frame. Run(0.1) from 0 runs
        // 5 frames even if Now ends at 0.09999, and Run(Dt) runs exactly one.
        for (var end = Now + seconds; Now < end - Dt / 2;)
        {
            // The keys given are passed as released on every frame of this run.
            Engine.Frame(Dt, released);
            Now += Dt;
            // Every watch runs after every frame and before the condition, so the frame that ends
            // the run still prints its changes.
            foreach (var line in Watches.Select(w => w()).Where(l => l != null).ToList())
            {
                Console.WriteLine("{0,6:0.00}s  {1}", Now, line);
            }
            // The condition is tested only after a frame, never before the first one.
            if (until != null && until())
            {
                return true;
            }
        }
        return false;
    }

    public static void Watch(string label, Func<object> value)
    {
        string last = null;
        Watches.Add(() =>
        {
            // Convert.ToString gives an empty string for null, so the first call always differs
            // from the starting null and prints a line.
            var now = Convert.ToString(value());
            var changed = now != last;
            last = now;
            return changed ? label + ": " + now : null;
        });
    }

    // rising, falling or steady, said when that changes
    public static void Trend(string label, Func<float> value)
    {
        // The first value is read when the watch is added; after that, each frame compares with
        // the value from the frame before.
        var last = value();
        string trend = null;
        Watches.Add(() =>
        {
            var now = value();
            // Changes under 1e-4 count as steady.
            var next = Math.Abs(now - last) < 1e-4f ? "steady at " : now > last ? "rising from " : "falling from ";
            // A line comes only when the trend turns, and the first frame always prints because
            // trend starts null. Steady shows the current value, while rising or falling shows the
            // value it left: an alpha going 0, 0.1, 0.2 prints "alpha rising from 0.00" once.
            var line = next == trend ? null : string.Format("{0} {1}{2:0.00}", label, next, next == "steady at " ? now : last);
            trend = next;
            last = now;
            return line;
        });
    }

    public static AIController[] Guys()
    {
        // The search is done anew on each call, so it reflects spawned and removed guys.
        return Object.FindObjectsOfType<AIController>();
    }

    public static string Behaviour(AIController guy)
    {
        // This is the first enabled AIBehaviour in component order, or "none" when no behaviour is
        // enabled.
        var current = guy.GetComponents<AIBehaviour>().FirstOrDefault(b => b.enabled);
        return current == null ? "none" : current.GetType().Name;
    }

    // the player's own walking, as its input code would
    public static void Walk(float direction)
    {
        // The mover eases its x velocity toward direction × RunSpeed, so a direction of 0 brings
        // the player to a stop over a few frames.
        PlayerController.I.GetComponent<CharacterController2D>().ChangeMovement(new Vector2(direction, 0f));
    }
}
