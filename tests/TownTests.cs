using System;
using System.IO;
using System.Linq;
using AlpacaSound;
using UnityEngine;
using Xunit;
using static Scenes;
using Object = UnityEngine.Object;

public class TownTests
{
    private static PlayerController Player { get { return PlayerController.I; } }

    private static AIController Guy(string name)
    {
        return Guys().First(g => g.name == name);
    }

    private static void Put(Component c, float x, float y = 0f)
    {
        c.transform.position = new Vector3(x, y, 0f);
    }

    private static string Log(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return log.ToString();
    }

    [Fact]
    public void Idle_guys_wander_and_turn_and_face_the_way_they_walk()
    {
        Street();
        var guys = Guys();
        var start = guys.Select(g => g.transform.position.x).ToArray();
        var wandered = new float[3];
        var facings = guys.Select(g => new System.Collections.Generic.HashSet<float>()).ToArray();
        Run(20f, () =>
        {
            for (var i = 0; i < 3; i++)
            {
                var facing = Mathf.Sign(guys[i].Sprite.transform.localScale.x);
                var v = guys[i]._character.velocity.x;
                Assert.True(Math.Abs(v) < 0.05f || Mathf.Sign(v) == facing);
                facings[i].Add(facing);
                wandered[i] = Math.Max(wandered[i], Math.Abs(guys[i].transform.position.x - start[i]));
            }
            return false;
        });
        Assert.Contains(facings, f => f.Count == 2);
        Assert.All(wandered, w => Assert.True(w > 0.01f));
        Assert.All(guys, g => Assert.Equal("AIIdle", Behaviour(g)));
    }

    private static AIController NoticingGuy()
    {
        Street();
        Run(Dt);
        var guy = Guy("guy1");
        Put(Player, guy.transform.position.x - 0.7f);
        Run(Dt * 2);
        return guy;
    }

    [Fact]
    public void A_guy_that_notices_the_player_hides_in_a_building_and_comes_out_when_the_player_is_far()
    {
        var guy = NoticingGuy();
        Assert.Equal("AIHide", Behaviour(guy));
        Assert.True(Run(60f, () => !guy.gameObject.activeSelf));
        Run(Dt);
        Assert.Contains(Object.FindObjectsOfType<Building>(), b => b.SR.sprite == b.Full);

        Assert.True(Run(3f, () => guy.gameObject.activeSelf));
        Run(Dt * 2);
        Assert.Equal("AIIdle", Behaviour(guy));
        Assert.True(Run(20f, () => Object.FindObjectsOfType<Building>().All(b => b.SR.sprite == b.Empty)));
    }

    [Fact]
    public void A_hidden_guy_stays_in_while_the_player_is_near_and_not_hidden()
    {
        var guy = NoticingGuy();
        Put(Player, 5.5f); // between the two buildings
        Assert.True(Run(60f, () => !guy.gameObject.activeSelf));
        Assert.False(Run(5f, () => guy.gameObject.activeSelf));
        Player.IsHidden = true;
        Assert.True(Run(3f, () => guy.gameObject.activeSelf));
    }

    // offset of the player from the first shooter (both shooters face it), and how many start shooting
    [Theory]
    [InlineData(-0.95f, 0f, PlayerState.Human, false, 2)] // in reach: it notices, and the one beside it looking the same way is alerted
    [InlineData(-1.2f, 0f, PlayerState.Human, false, 0)] // too far
    [InlineData(1.3f, 0f, PlayerState.Human, false, 0)] // behind the second
    [InlineData(-0.7f, 0f, PlayerState.Human, true, 0)] // hidden
    [InlineData(-0.7f, 1.2f, PlayerState.Human, false, 0)] // above
    [InlineData(-0.95f, 0f, PlayerState.Bat, false, 0)] // a bat is seen nearer
    [InlineData(-0.75f, 0f, PlayerState.Bat, false, 2)]
    [InlineData(-0.75f, 0f, PlayerState.Dog, false, 0)] // a dog nearer still
    [InlineData(-0.5f, 0f, PlayerState.Dog, false, 1)] // and alerts no one 0.8 away
    public void Guys_notice_the_player_in_front_of_them_within_their_reach(float dx, float y, PlayerState state, bool hidden, int shooting)
    {
        Shooters();
        Run(Dt);
        Player.State = state;
        Player.IsHidden = hidden;
        Put(Player, Guy("shooter1").transform.position.x + dx, y);
        Run(0.1f);
        Assert.Equal(shooting, Guys().Count(g => Behaviour(g) == "AIShoot"));
    }

    [Fact]
    public void An_alert_guy_shoots_the_player_dead_then_holds_its_fire()
    {
        Shooters();
        Run(Dt);
        Assert.Null(GameObjectPool.I.GetObjectForType("Bullet", true));
        Put(Player, Guy("shooter1").transform.position.x - 0.9f);
        var shots = Log(() => Assert.True(Run(10f, () => Player.Dead)));
        Assert.Contains("sound: shoot", shots);
        Run(2.5f);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        // spent bullets went back to the pool
        Assert.NotNull(GameObjectPool.I.GetObjectForType("Bullet", true));
    }

    [Fact]
    public void A_shooter_backs_off_when_too_close_and_calms_down_past_its_stop_distance()
    {
        Shooters();
        Run(Dt);
        var shooter = Guy("shooter1");
        Put(Player, shooter.transform.position.x - 0.5f);
        Run(0.3f);
        Assert.Equal("AIShoot", Behaviour(shooter));
        Assert.True(shooter._character.velocity.x > 0.3f);
        Put(Player, shooter.transform.position.x - 2.5f);
        Run(Dt * 2);
        Assert.Equal("AiIdleAlert", Behaviour(shooter));
    }

    [Fact]
    public void A_dead_guy_thrown_into_a_live_one_stuns_it()
    {
        Street();
        Run(Dt);
        AIController body = Guy("guy1"), guy = Guy("guy2");
        Put(Player, body.transform.position.x - 0.3f);
        var log = Log(() =>
        {
            body.Die(Player.transform);
            Assert.True(Run(2f, () => guy.Stars.activeSelf));
        });
        Run(Dt);
        Assert.True(body == null);
        Assert.Contains("sound: hit", log);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), s => s.gameObject.name == "BloodSplaterOnce");
        Assert.True(Run(3f, () => !guy.Stars.activeSelf));
    }

    [Fact]
    public void Eating_and_dying_mark_the_guy_and_a_dead_guy_does_not_collide()
    {
        Street();
        Run(Dt);
        AIController meal = Guy("guy1"), victim = Guy("guy3");
        meal.Eat();
        Assert.True(meal.Eating);
        Assert.Contains("Eat", meal.Animator.Triggers);

        Assert.True(victim.PlayerCollision(Player));
        var x = victim.transform.position.x;
        victim.Die(Player.transform);
        Run(0.5f);
        Assert.True(victim.Dead);
        Assert.True(victim.transform.position.x > x + 1f);
        Assert.False(victim.PlayerCollision(Player));
    }

    [Fact]
    public void The_spawner_keeps_the_live_guys_at_its_max_count()
    {
        Street();
        Run(Dt);
        Guy("guy1").Eat();
        Guy("guy2").Eat();
        Run(8f);
        Assert.Equal(3, Guys().Count(g => !g.Eating && !g.Dead));
    }

    [Fact]
    public void Clouds_come_and_the_camera_dims_while_they_cover_the_moon()
    {
        Street();
        Run(1f);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), s => s.gameObject.name == "Cloud");
        var pixel = Object.FindObjectOfType<RetroPixel>();
        Assert.Equal(1f, pixel.Brightness, 2);
        CloudControl.I.CloudsOverMoon = 1;
        Run(2f);
        Assert.True(pixel.Brightness < 0.7f);
        CloudControl.I.CloudsOverMoon = 0;
        Run(4f);
        Assert.True(pixel.Brightness > 0.95f);
    }

    [Fact]
    public void The_camera_follows_its_target_within_its_heights_and_rumbles()
    {
        Street();
        Run(Dt);
        var camera = CameraControl.I;
        Put(Player, 3f, 10f);
        Run(0.6f);
        Assert.Equal(3f, camera.position.y, 3);
        Assert.True(camera.position.x > 2f);
        Run(3f);
        Assert.Equal(0.5f, camera.position.y, 3);

        var still = camera.position;
        camera.RumbleAdditive(0.2f, 0.05f, 0.01f, 4);
        var moved = 0f;
        Run(0.2f, () =>
        {
            moved = Math.Max(moved, Vector2.Distance(still, camera.position));
            return false;
        });
        Assert.True(moved > 0.02f);
    }

    [Fact]
    public void The_audio_manager_plays_a_child_source_by_name_and_warns_for_a_missing_one()
    {
        Street();
        Run(Dt);
        var hit = AudioManager.I.Play("hit");
        Assert.Equal("hit", hit.gameObject.name);
        Assert.True(AudioManager.I.IsPlaying("hit"));
        Assert.Contains("warning: No sound: howl", Log(() => Assert.Null(AudioManager.I.Play("howl"))));
    }

    [Fact]
    public void An_object_appears_once_the_player_is_near()
    {
        Street();
        Run(Dt);
        var sign = Object.FindObjectOfType<AppearNearPlayer>();
        Assert.False(sign.go.activeSelf);
        Put(Player, sign.transform.position.x + 1.5f);
        Run(Dt);
        Assert.True(sign.go.activeSelf);
    }

    [Fact]
    public void The_trigger_helper_forwards_triggers_to_its_character_and_not_solid_colliders()
    {
        Street();
        Run(Dt);
        var entered = new System.Collections.Generic.List<Collider2D>();
        Player.GetComponent<CharacterController2D>().TriggerEnter += entered.Add;
        var house = Object.FindObjectsOfType<Building>().First(b => b.name == "house");
        Put(Player, house.transform.position.x - 0.9f);
        Run(Dt);
        Assert.Equal(new Collider2D[] { house.GetComponent<BoxCollider2D>() }, entered);
        Put(Player, Guy("guy1").transform.position.x - 0.5f);
        Run(Dt);
        Assert.Single(entered);
    }

    private static AIController TheBoss()
    {
        Boss();
        Run(Dt);
        return BossChase.I.GetComponent<AIController>();
    }

    [Fact]
    public void The_boss_chases_loses_health_per_body_and_dies_and_the_next_scene_loads()
    {
        var boss = TheBoss();
        Assert.Equal(1f, BOSSUI.I.HpSlider.value);
        Put(Player, boss.transform.position.x - 1.5f);
        Run(Dt * 2);
        Assert.Equal("BossChase", Behaviour(boss));
        var won = 0f;
        var log = Log(() =>
        {
            foreach (var guy in Guys().Where(g => g != boss).OrderBy(g => g.transform.position.x).ToList())
            {
                var health = BossChase.I.Health;
                Put(Player, guy.transform.position.x + 0.3f);
                guy.Die(Player.transform);
                Assert.True(Run(3f, () => BossChase.I.Health == health - 1f));
            }
            Run(0.5f);
            Assert.Equal(0f, BOSSUI.I.HpSlider.value, 1);
            Assert.True(Run(10f, () =>
            {
                won = Math.Max(won, BOSSUI.I.WonText.transform.localScale.x);
                return BOSSUI.I == null;
            }));
        });
        Assert.True(boss.Dead);
        Assert.True(won > 0.9f);
        Assert.Contains("sound: bossDie", log);
        Assert.Contains("load scene: Level7", log);
    }

    [Fact]
    public void An_idle_boss_hit_by_a_body_gives_chase()
    {
        var boss = TheBoss();
        var guy = Guys().Where(g => g != boss).OrderBy(g => g.transform.position.x).First();
        Put(Player, guy.transform.position.x + 0.3f);
        guy.Die(Player.transform);
        Assert.Equal("BossIdle", Behaviour(boss));
        Assert.True(Run(2f, () => BossChase.I.Health < 3f));
        Run(Dt);
        Assert.Equal("BossChase", Behaviour(boss));
        Assert.Equal(2f, BossChase.I.Health);
    }

    [Fact]
    public void The_chasing_boss_kills_the_player_on_contact()
    {
        var boss = TheBoss();
        Assert.True(boss.PlayerCollision(Player));
        Assert.False(Player.Dead);
        Put(Player, boss.transform.position.x - 1.5f);
        Run(Dt * 2);
        Assert.False(boss.PlayerCollision(Player));
        Assert.True(Player.Dead);
    }
}
