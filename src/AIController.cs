/*
 * Runs one enemy: it drives its CharacterController2D from whichever AIBehaviour component is
 * active, spots the player, and handles being stunned, eaten or killed. Start disables every
 * AIBehaviour on the object, gives each one this controller, and enables only the one named by
 * StartBehaviour. After that, Set<T> swaps the active behaviour. Each frame, Update reads movement
 * and facing from the active behaviour, moves the character, and checks whether the player can be
 * seen. Trigger events from the character go to the active behaviour. Touching a dead enemy stuns
 * this one for two seconds and removes the corpse. Stars is shown while the stun lasts.
 */
using System;
using System.Linq;
using UnityEngine;

public class AIController : MonoBehaviour
{
    public string StartBehaviour;
    public Animator Animator;
    public SpriteRenderer Sprite;

    public CharacterController2D _character;
    public bool Dead;

    /// <summary>
    /// The only enabled AIBehaviour, which receives every forwarded call; Start needs
    /// StartBehaviour to name a component on this object, or the next line fails.
    /// </summary>
    private AIBehaviour _current;
    public bool Eating;
    /// <summary>
    /// Taken once in Start, so enemies created later are never alerted; destroyed ones turn null to
    /// Unity and are skipped in CheckPlayerNotice.
    /// </summary>
    private AIController[] _controllers;

    private Timer _stunTimer;
    public GameObject Stars;

    void Start()
    {
        _stunTimer = new Timer();
        _stunTimer.Duration = 2f;


        _character = GetComponent<CharacterController2D>();
        _character.TriggerEnter += CharacterOnTriggerEnter;
        _character.TriggerExit += CharacterOnTriggerExit;

        // Every behaviour is disabled first, so only the chosen one runs its own Unity callbacks.
        var ais = GetComponents<AIBehaviour>();
        foreach (var ai in ais)
        {
            ai.enabled = false;
            ai.Init(this);
        }

        _current = GetComponent(StartBehaviour) as AIBehaviour;
        _current.enabled = true;

        // A random speed gives each enemy a different animation pace.
        Animator.speed = RandomTool.NextSingle(0.5f, 1f);


        _controllers = FindObjectsOfType<AIController>();
    }

    private void CharacterOnTriggerExit(Collider2D collider2D)
    {
        _current.TriggerExit(collider2D);
    }

    private void CharacterOnTriggerEnter(Collider2D collider2D)
    {
        _current.TriggerEnter(collider2D);

        if (collider2D.CompareTag("Enemy"))
        {
            var controller = collider2D.GetComponent<AIController>();
            // UsedForStun keeps one corpse from stunning several enemies that touch it in the same
            // moment.
            if (controller != null && controller.Dead && !controller.UsedForStun)
            {
                controller.UsedForStun = true;
                Stun();
                var blood = GameObjectPool.I.GetObjectForType("BloodSplaterOnce", false);
                blood.transform.position = controller.transform.position;
                Destroy(controller.gameObject);
                CameraControl.I.RumbleAdditive(0.2f, 0.05f, 0.01f, 10);

                // A factor of 0.95 makes the tint almost instant: from white (1,1,1) the green
                // goes to 1 + (0.15 - 1) * 0.95, about 0.19. Update then fades it back to white.
                Sprite.color = Color.Lerp(Sprite.color, new Color(1f, 0.15f, 0.15f, 1f), 0.95f);
                AudioManager.I.Play("hit");
                _current.OnCollisionWithGuy();
            }
        }
    }


    public void Set<T>() where T : AIBehaviour
    {
        // _current is null only before Start has run.
        if (_current != null)
        {
            _current.enabled = false;
        }
        var newAi = GetComponent<T>();
        newAi.enabled = true;
        _current = newAi;
    }

    void Update()
    {
        // An enemy that is dead or being eaten stops jumping and fades toward dark grey; its
        // behaviour gets no update.
        if (Dead || Eating)
        {
            _character.jump = false;
            Sprite.color = Color.Lerp(Sprite.color, new Color(0.2f, 0.2f, 0.2f, 1f), Time.deltaTime * 2f);
        }
        else if (!_stunTimer.IsRunning)
        {
            var axis = _current.GetInputAxis();
            // A zero axis keeps the last facing. A non-zero GetDirection then overrides the axis,
            // so a behaviour can face one way while moving the other.
            if (axis.x != 0)
            {
                LookDirection = axis.x;
            }

            var dir = _current.GetDirection();
            if (dir != 0)
            {
                LookDirection = dir;
            }

            var s = Sprite.transform.localScale;
            // Flips the sprite by the sign of its x scale while keeping its size.
            s.x = Mathf.Abs(s.x) * Mathf.Sign(LookDirection);
            Sprite.transform.localScale = s;

            _character.ChangeMovement(axis);

            CheckPlayerNotice();

            _current.AIUpdate();
        }
        else
        {
            _character.jump = false;
            // While stunned the character is held still.
            _character.ChangeMovement(new Vector2());
        }


        if (!Dead)
        {
            // Eases any tint back to white, including the red from a stun hit.
            Sprite.color = Color.Lerp(Sprite.color, new Color(1f, 1f, 1f, 1f), Time.deltaTime * 2f);
        }

        Stars.SetActive(_stunTimer.IsRunning);
        _stunTimer.Update(Time.deltaTime);
    }

    private void CheckPlayerNotice()
    {
        // This is +1 when the player is to the right. For example, with the enemy at x=3 and the
        // player at x=5, -sign(3-5) = +1. Noticing needs this to equal LookDirection.
        var sign = -Mathf.Sign(transform.position.x - PlayerController.I.transform.position.x);
        var distance = Vector2.Distance(transform.position, PlayerController.I.transform.position);

        if (!PlayerController.I.IsHidden)
        {
            // Player forms shrink the notice range. With NoticeDistance 1, a dog is seen only
            // within 0.6 and a bat within 0.9.
            var d = 1f;
            if (PlayerController.I.State == PlayerState.Dog)
            {
                d = 0.6f;
            }
            else if (PlayerController.I.State == PlayerState.Bat)
            {
                d = 0.9f;
            }
            if (Math.Abs(sign - LookDirection) < 0.001f && distance < NoticeDistance * d)
            {
                // The player must be no more than 0.95 above this enemy to be seen.
                if (PlayerController.I.transform.position.y < transform.position.y + 0.95f)
                {
                    // same direction
                    foreach (var controller in _controllers.Where(p => p != null))
                    {
                        // Alerts every enemy facing the same way that is within its own scaled
                        // range of this one. The list includes this controller, and these calls
                        // skip the stun check that NoticePlayer applies.
                        if (controller.LookDirection == LookDirection
                            && Vector2.Distance(transform.position, controller.transform.position) <
                            controller.NoticeDistance * d)
                        {
                            controller._current.NoticedPlayer();
                        }
                    }

                    NoticePlayer();
                }
            }
        }
    }

    public void NoticePlayer()
    {
        if (!_stunTimer.IsRunning)
        {
            _current.NoticedPlayer();
        }
    }


    /// <summary>
    /// Dead enemies never react to touching the player; otherwise the active behaviour decides the
    /// result.
    /// </summary>
    public bool PlayerCollision(PlayerController p)
    {
        if (Dead)
        {
            return false;
        }
        return _current.PlayerCollision(p);
    }

    public void Eat()
    {
        Eating = true;
        _current.OnEaten();
        Animator.SetTrigger("Eat");
    }

    public void Die(Transform other)
    {
        // The body becomes a physics ragdoll. The old box collider turns into a trigger so that
        // trigger events still fire, and a solid copy of it is added for collisions.
        _current.OnDie();
        var rb2d = gameObject.AddComponent<Rigidbody2D>();
        var bc = gameObject.GetComponent<BoxCollider2D>();
        bc.isTrigger = true;
        var bc2 = gameObject.AddComponent<BoxCollider2D>();
        bc2.size = bc.size;
        bc2.offset = bc.offset;

        // The body is pushed away from other. With other at x=2 and this enemy at x=5, x = +1,
        // giving a force of 300 to the right and a spin of 25.
        float x = -Mathf.Sign(other.transform.position.x - transform.position.x);
        var dir = new Vector3(x, 0, 0).normalized * 300f;

        rb2d.AddForce(dir);
        rb2d.AddTorque(x * 25f);
        // Removing the character controller keeps it from fighting the new Rigidbody2D.
        Destroy(gameObject.GetComponent<CharacterController2D>());
        Animator.SetTrigger("Die");
    }

    public void Unhidden()
    {
        _current.Unhidden();
    }

    public float HideTime = 1f;
    public float NoticeDistance = 1f;


    public bool UsedForStun;

    /// <summary>
    /// Kept at ±1 by GetDirection, but copied straight from the axis otherwise, so fractional axis
    /// values make the facing test in CheckPlayerNotice fail.
    /// </summary>
    private float LookDirection = 1;

    public void Stun()
    {
        _stunTimer.Run(true);
    }
}
