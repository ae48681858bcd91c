/*
 * Main picks a play by its first argument. Each play builds its scene through Scenes, which is
 * imported statically, so Run, Watch, Trend, Now and the builders read as local names. The play
 * then registers watches, moves the player with Walk or by setting its fields, and runs frames.
 * Watches added during a play stay registered until the next Reset, so every later Run keeps
 * printing their changes. Say lines and watch lines share one timestamped layout, and Say marks
 * its lines with "--".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlpacaSound;
using Narrative;
using UnityEngine;
using static Scenes;
using Object = UnityEngine.Object;

// The start: builds a scene, plays the player's part (its own code is not in the game) and prints what the scripts do.
public static class Program
{
    /// <summary>
    /// These keys are the names accepted on the command line, and the list printed when the name is
    /// missing or unknown.
    /// </summary>
    private static readonly Dictionary<string, Action> Plays = new Dictionary<string, Action>
    {
        { "narrative", PlayNarrative },
        { "street", PlayStreet },
        { "shooters", PlayShooters },
        { "boss", PlayBoss },
        { "boss-contact", PlayBossContact },
    };

    public static int Main(string[] args)
    {
        if (args.Length == 0 || !Plays.ContainsKey(args[0]))
        {
            Console.WriteLine("scenes: " + string.Join(", ", Plays.Keys));
            // With no argument the scenes are listed and the exit code is 0; with an unknown name
            // they are listed and it is 1.
            return args.Length == 0 ? 0 : 1;
        }
        Plays[args[0]]();
        return 0;
    }

    private static void Say(string what)
    {
        // Now is right-aligned in six characters with two decimals, so 1.5 prints as "  1.50s".
        Console.WriteLine("{0,6:0.00}s  -- {1}", Now, what);
    }

    private static void PlayNarrative()
    {
        // Each caption gets a fresh scene, because Caption resets the engine, the watches and the
        // clock before building.
        foreach (var starter in Starters)
        {
            Show(starter.Key, Caption(starter.Value));
        }
        // The same starter runs again, but with ZoomInOutAppearence in place of the alpha fade.
        Show("HelloWorld, zooming", Caption(Starters["HelloWorld"], true));

        // This caption has no starter: the sequence below is started directly and waits on the
        // space key.
        var player = Caption(null);
        player.StartSequence(new NarrativeSequence(KeyCode.Space).Add("Press space").Add("The night is young"));
        // Show runs only 2 s here, but its watches stay registered, so the key releases below
        // still print the text changes.
        Show("key-skipped", player, 2f);
        Say("space released");
        // One frame runs with Space passed as released, which lets the sequence go on.
        Run(Dt, null, KeyCode.Space);
        Run(2f);
        Say("space released");
        Run(Dt, null, KeyCode.Space);
        Run(1f);
    }

    // shows the caption's lines and how it fades or scales, until it has gone for half a second
    private static void Show(string name, NarrativePlayer player, float seconds = 15f)
    {
        Console.WriteLine("caption " + name);
        var text = player.linkedTextField;
        // Text lines print on every change, while alpha and scale print only when their trend
        // turns.
        Watch("text", () => text.text);
        Trend("alpha", () => text.color.a);
        Trend("scale", () => player.transform.localScale.x);
        var shown = false;
        var gone = 0;
        Run(seconds, () =>
        {
            // The product is zero when either the alpha or the scale is zero, so one test covers
            // both the fading and the zooming caption.
            var visible = text.color.a * player.transform.localScale.x;
            shown |= visible > 0f;
            // gone counts frames in a row with nothing visible after something was shown; any
            // visible frame sets it back to 0.
            gone = shown && visible <= 0f ? gone + 1 : 0;
            // 26 such frames at Dt 0.02 make 0.52 s, the half second the caption must stay gone.
            return gone > 25;
        });
        // If the time ran out first, no end is printed.
        if (gone > 25)
        {
            Say("end");
        }
    }

    private static string State(AIController guy)
    {
        // A guy that no longer exists compares equal to null here and reads as gone.
        if (guy == null)
        {
            return "gone";
        }
        // Dead is tested before Eating, so a guy that is both reads as dead.
        if (guy.Dead || guy.Eating)
        {
            return guy.Dead ? "dead" : "eating";
        }
        var behaviour = Behaviour(guy);
        // Facing comes from the sign of the sprite's x scale and is added only for behaviours
        // whose name contains "Idle", giving for example "hidden, stunned, AIIdle, facing left".
        var facing = guy.Sprite.transform.localScale.x > 0f ? ", facing right" : ", facing left";
        return (guy.gameObject.activeSelf ? "" : "hidden, ") + (guy.Stars.activeSelf ? "stunned, " : "") + behaviour
            + (behaviour.Contains("Idle") ? facing : "");
    }

    private static void WatchGuys()
    {
        // The guys are listed once, here, so any guy made later gets no line of its own.
        foreach (var guy in Guys())
        {
            Watch(guy.name, () => State(guy));
        }
        Watch("player", () => PlayerController.I.Dead ? "dead" : "alive");
        // The camera rests at y 0.5, which is both its start and its MinY, so any other height
        // counts as rumbling.
        Watch("camera", () => Math.Abs(CameraControl.I.position.y - 0.5f) > 0.001f ? "rumbling" : "steady");
    }

    private static void PlayStreet()
    {
        Street();
        Run(Dt);
        var player = PlayerController.I;
        var sign = Object.FindObjectOfType<AppearNearPlayer>().go;
        WatchGuys();
        foreach (var building in Object.FindObjectsOfType<Building>())
        {
            Watch(building.name, () => building.SR.sprite.name);
        }
        // Unlike the per-guy watches, this count is redone every frame and so includes spawned
        // guys.
        Watch("live guys", () => Guys().Count(g => !g.Dead && !g.Eating));
        Watch("clouds", () => Object.FindObjectsOfType<SpriteRenderer>().Count(s => s.gameObject.name == "Cloud"));
        Trend("brightness", () => Object.FindObjectOfType<RetroPixel>().Brightness);
        Watch("sign", () => sign.activeSelf ? "shown" : "hidden");
        Watch("camera x", () => (int)Math.Round(CameraControl.I.position.x));

        Say("the player walks toward the guys");
        Walk(1f);
        // The player walks right until it is past x 2 or 4 s have gone, then stops.
        Run(4f, () => player.transform.position.x > 2f);
        Walk(0f);
        Run(10f, () => Guys().Length < 3);
        Run(4f);
        Say("the player hides");
        player.IsHidden = true;
        Run(3f);
        player.IsHidden = false;

        // The throw below needs two live guys.
        Run(5f, () => Live().Length >= 2);
        // Sorted by x, so live[0] is the leftmost guy and live[1] the next one to its right.
        var live = Live().OrderBy(g => g.transform.position.x).ToArray();
        Say(live[0].name + " is killed and thrown at " + live[1].name);
        // The player is set just left of the victim, and the player's transform is what Die is
        // given.
        player.transform.position = live[0].transform.position - new Vector3(0.3f, 0f, 0f);
        live[0].Die(player.transform);
        Run(2f);

        // Any live guy other than the one that was hit, or live[1] itself if no other is left.
        var meal = Live().FirstOrDefault(g => g != live[1]) ?? live[1];
        Say(meal.name + " is eaten");
        player.transform.position = meal.transform.position - new Vector3(0.2f, 0f, 0f);
        meal.Eat();
        Run(4f);

        Say("clouds cover the moon");
        CloudControl.I.CloudsOverMoon = 1;
        Run(3f);
        Say("the moon comes out");
        CloudControl.I.CloudsOverMoon = 0;
        Run(3f);

        Say("the player walks away to the left");
        Walk(-1f);
        // The player heads toward the sign at x -3.5, whose watch tells when its board shows.
        Run(4f, () => player.transform.position.x < -2.5f);
        Walk(0f);
        Run(2f);
    }

    private static AIController[] Live()
    {
        return Guys().Where(g => !g.Dead && !g.Eating).ToArray();
    }

    private static void PlayShooters()
    {
        Shooters();
        Run(Dt);
        var player = PlayerController.I;
        // The leftmost shooter is the one nearest the player's start at x -1.
        var shooter = Guys().OrderBy(g => g.transform.position.x).First();
        WatchGuys();
        Watch("bullets in flight", () => Object.FindObjectsOfType<Bullet>().Length);
        Watch(shooter.name + " moving", () => Moving(shooter));

        Say("the player walks toward the shooters");
        Walk(1f);
        // The player turns back half a unit before reaching it.
        Run(6f, () => player.transform.position.x > shooter.transform.position.x - 0.5f);
        Say("the player backs away");
        Walk(-1f);
        // The player backs away until shot, or for at most 10 s.
        Run(10f, () => player.Dead);
        Walk(0f);
        Say("the player is dead; the shooters hold their fire");
        Run(3f);
    }

    private static string Moving(AIController guy)
    {
        // Velocity times the sign of the way to the player is positive when the guy moves toward
        // the player. A guy at x 2, with the player at 0 and velocity -1, gives -1 × -1 = 1, which
        // reads as "closing in"; anything within ±0.3 reads as holding.
        var v = guy._character.velocity.x * Mathf.Sign(PlayerController.I.transform.position.x - guy.transform.position.x);
        return v > 0.3f ? "closing in" : v < -0.3f ? "backing off" : "holding";
    }

    private static AIController StartBoss()
    {
        Boss();
        Run(Dt);
        WatchGuys();
        return BossChase.I.GetComponent<AIController>();
    }

    private static void PlayBoss()
    {
        var boss = StartBoss();
        var player = PlayerController.I;
        Watch("boss health", () => BossChase.I.Health);
        // The value is rounded to one decimal, so small slider steps print no line.
        Watch("slider", () => Math.Round(BOSSUI.I.HpSlider.value, 1));
        Trend("won text scale", () => BOSSUI.I.WonText.transform.localScale.x);
        Trend("fade", () => ScreenFade.I.Image.color.a);

        Say("the player comes near the boss");
        Walk(1f);
        // This waits until the boss's enabled behaviour is BossChase, or for 4 s.
        Run(4f, () => Behaviour(boss) == "BossChase");
        Walk(0f);
        // The other guys are copied to a list first, then killed from left to right, with the
        // player placed 0.3 to the right of each.
        foreach (var guy in Guys().Where(g => g != boss).OrderBy(g => g.transform.position.x).ToList())
        {
            Say(guy.name + " is killed and thrown at the boss");
            player.transform.position = guy.transform.position + new Vector3(0.3f, 0f, 0f);
            var health = BossChase.I.Health;
            guy.Die(player.transform);
            // The play goes on as soon as the boss's Health drops below its value from before the
            // throw, or after 3 s.
            Run(3f, () => BossChase.I.Health < health);
            Run(0.5f);
        }
        Run(10f, () => BOSSUI.I == null);
    }

    private static void PlayBossContact()
    {
        var boss = StartBoss();
        var player = PlayerController.I;
        Say("the player walks into the boss");
        Walk(1f);
        // The player walks for up to 8 s, until the two are within 0.3 of each other in x.
        Run(8f, () => Math.Abs(player.transform.position.x - boss.transform.position.x) < 0.3f);
        Walk(0f);
        // PlayerCollision is called directly, and its result is printed as text.
        Say("they touch: PlayerCollision answers " + boss.PlayerCollision(player));
        Run(0.5f);
    }
}
