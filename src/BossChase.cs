/*
 * The boss's chase behaviour; it also holds the boss health. A looping timer fires every
 * RandomDirectionChange seconds. With chance RandomChance it starts a second timer, and while that
 * runs the boss moves in _direction instead of toward the player. Each dead enemy that hits the
 * boss costs one health. At zero, the boss plays its death sound and animation and switches to
 * BossDie.
 */
using System;
using UnityEngine;

public class BossChase : AIBehaviour
{
    public static BossChase I;
    public float MaxHealth;
    public float Health;

    private Timer _randomDirectionTimer;
    private Timer _randomChange;
    public float RandomDirectionDuratino = 1f;
    public float RandomDirectionChange = 3f;
    public float RandomChance = 0.5f;

    void Awake()
    {
        I = this;

        // Health is filled here, so MaxHealth must be set in the inspector before Awake.
        Health = MaxHealth;

        _randomDirectionTimer = new Timer();
        // Durations are copied when Awake runs; changing the public fields later has no effect.
        _randomDirectionTimer.Duration = RandomDirectionDuratino;

        _randomChange = new Timer();
        _randomChange.Duration = RandomDirectionChange;
        _randomChange.Looping = true;
        _randomChange.OnTick += OnTick;
        _randomChange.Run(false);
    }

    private void OnTick(object sender, EventArgs eventArgs)
    {
        if(RandomTool.NextBool(RandomChance))
            _randomDirectionTimer.Run(false);
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        _randomDirectionTimer.Update(Time.deltaTime);
        _randomChange.Update(Time.deltaTime);

        // The animator's "velocity" parameter gets the horizontal speed, with its sign dropped.
        _controller.Animator.SetFloat("velocity", Mathf.Abs(_controller._character.velocity.x));
    }
    
    /// <summary>
    /// Nothing shown changes this, so random runs always head right.
    /// </summary>
    private int _direction = 1;

    public override Vector2 GetInputAxis()
    {
        if (_randomDirectionTimer.IsRunning)
        {
            return new Vector2(_direction, 0f);
        }
        return PlayerController.I.DirectionFrom(transform.position);
    }

    public override bool PlayerCollision(PlayerController p)
    {
        // Touching the boss kills the player, and false is returned to the caller.
        p.Die();
        return false;
    }

    public override void OnCollisionWithGuy()
    {
        base.OnCollisionWithGuy();
        Health--;

        if (Health <= 0f)
        {
            AudioManager.I.Play("bossDie");
            _controller.Animator.SetTrigger("Die");
            _controller.Set<BossDie>();
        }
    }
}
