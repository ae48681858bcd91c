/*
 * An enemy behaviour for attacking: it keeps some distance from the player, faces them and fires
 * three-bullet volleys. A timer created in Awake is run, and whenever it is not running DoUpdate
 * fires and restarts it with ShootTime. Bullets aim at where the player will be in 0.25 seconds,
 * with random spread. When the player gets farther than StopDistance, the enemy goes to
 * AiIdleAlert.
 */
using System;
using UnityEngine;

public class AIShoot : AIBehaviour
{
    private bool _playerNoticed;
    public float ShootTime = 1f;
    public float StopDistance = 2f;
    public Transform ShootPOsition;
    private Timer _shootTimer;

    public void Awake()
    {
        _shootTimer = new Timer();
        // 0.25 is only the first wait; each volley sets the duration to ShootTime.
        _shootTimer.Duration = 0.25f;

        _shootTimer.OnTick += OnTick;
        _shootTimer.Run(false);
    }

    private void OnTick(object sender, EventArgs eventArgs)
    {
    }

    private void Shoot()
    {
        // No volley while the player is dead, and the timer is not restarted, so a shot is tried
        // every frame.
        if (PlayerController.I.Dead)
        {
            return;
        }

        CreateBullet();
        CreateBullet();
        CreateBullet();
        CameraControl.I.RumbleAdditive(0.1f, 0.01f, 0.005f, 5);
        _shootTimer.Duration = ShootTime;
        _shootTimer.Run(false);
    }

    private void CreateBullet()
    {
        var bulletGo = GameObjectPool.I.GetObjectForType("Bullet", false);
        bulletGo.transform.position = ShootPOsition.position;
        var bullet = bulletGo.GetComponent<Bullet>();

        var pos = PlayerController.I.transform.position;
        var vel = PlayerController.I.GetComponent<CharacterController2D>().velocity;
        var source = AudioManager.I.Play("shoot");
        source.pitch = RandomTool.NextSingle(0.8f, 1.5f);

        // Aims ahead of the player. At a velocity of (4,0), the aim point moves 1 unit right.
        pos += vel * 0.25f;
        // The negated (this - target) vector points from the shooter to the target. Adding a
        // random vector of length 0.3 and normalizing again spreads the three bullets of a volley.
        bullet.Fire(-((Vector2) (transform.position - pos).normalized + RandomTool.NextUnitVector2() * 0.3f).normalized, gameObject);
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        _shootTimer.Update(Time.deltaTime);
        if (!_shootTimer.IsRunning)
        {
            Shoot();
        }

        if (PlayerController.I.DistanceTo(transform.position) > StopDistance)
        {
            _controller.Set<AiIdleAlert>();
        }
    }

    public override Vector2 GetInputAxis()
    {
        // Closes in beyond 1 unit and backs off at about 0.65 speed inside 0.7. Between the two it
        // stands still, which keeps the enemy at shooting range.
        if (PlayerController.I.DistanceTo(transform.position) > 1f)
        {
            return PlayerController.I.DirectionFrom(transform.position);
        }
        if (PlayerController.I.DistanceTo(transform.position) < 0.7f)
        {
            return -PlayerController.I.DirectionFrom(transform.position) * 0.65222f;
        }
        return new Vector2();
    }

    public override int GetDirection()
    {
        // Always faces the player with ±1, even while backing away.
        return (int)-Mathf.Sign(transform.position.x - PlayerController.I.transform.position.x);
    }

    public override void NoticedPlayer()
    {
        base.NoticedPlayer();
    }
}
