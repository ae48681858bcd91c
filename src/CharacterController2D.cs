/*
 * Callers set the wanted movement with ChangeMovement and ask for a jump with Jump. Each Update
 * eases the horizontal speed toward that movement, adds gravity and moves, snapping onto any solid
 * box top it would fall through. Trigger contacts arrive through the helpers it registers with and
 * leave through its two events.
 */
using System;
using UnityEngine;

// The mover that guys and the player carry: it runs along its axis, falls onto the ground and jumps while asked.
public class CharacterController2D : MonoBehaviour
{
    public float RunSpeed = 1.5f;
    public float JumpSpeed = 3f;
    public float Gravity = -15f;

    public Vector3 velocity;
    public bool jump;

    public event Action<Collider2D> TriggerEnter;
    public event Action<Collider2D> TriggerExit;

    private Vector2 _axis;
    private bool _grounded;

    void Awake()
    {
        // Only the helpers already under it when Awake runs are told about it.
        foreach (var helper in GetComponentsInChildren<CC2DTriggerHelper>())
        {
            helper.setParentCharacterController(this);
        }
    }

    public void Jump()
    {
        jump = true;
    }

    public void ChangeMovement(Vector2 axis)
    {
        _axis = axis;
    }

    void Update()
    {
        // At Dt 0.02 the factor is 0.16, so starting from rest toward a RunSpeed of 2.5, the first
        // frame reaches 0.4.
        velocity.x = Mathf.Lerp(velocity.x, _axis.x * RunSpeed, Time.deltaTime * 8f);
        if (_grounded && jump)
        {
            velocity.y = JumpSpeed;
        }
        velocity.y += Gravity * Time.deltaTime;

        var from = transform.position;
        var to = from + velocity * Time.deltaTime;
        // Grounded holds only for a frame in which a landing was found.
        _grounded = false;
        // lands on top of a solid box below it
        foreach (var ground in FindObjectsOfType<BoxCollider2D>())
        {
            var top = ground.transform.position.y + ground.offset.y + ground.size.y / 2f;
            var x = ground.transform.position.x + ground.offset.x;
            // A landing needs a box that is solid and not its own, a mover that is not rising, a
            // start within 1 cm above the top and an end at or below it, and a new x over the
            // box's width.
            if (!ground.isTrigger && ground.gameObject != gameObject && velocity.y <= 0f
                && from.y >= top - 0.01f && to.y <= top && Mathf.Abs(to.x - x) <= ground.size.x / 2f)
            {
                to.y = top;
                velocity.y = 0f;
                _grounded = true;
            }
        }
        transform.position = to;
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (TriggerEnter != null)
        {
            TriggerEnter(col);
        }
    }

    public void OnTriggerExit2D(Collider2D col)
    {
        if (TriggerExit != null)
        {
            TriggerExit(col);
        }
    }
}
