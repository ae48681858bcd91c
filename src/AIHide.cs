/*
 * An enemy behaviour that runs, jumping, toward a building and hides inside it. Awake targets the
 * nearest building. A looping timer then picks a random building as the target every 0.5 plus
 * RandomTool.NextSingle() seconds. The enemy steers toward the target's entrance. Touching the
 * target's trigger hands the enemy to Building.Hide. When the building lets the enemy out,
 * Unhidden throws it in a random direction and switches it to AIIdle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIHide : AIBehaviour
{
    private List<Building> _buldings;
    private Building _closest;
    private bool _colliding;

    private Timer _change;

    void Awake()
    {
        // Buildings are found only once here, so buildings added later are never chosen.
        _buldings = FindObjectsOfType<Building>().ToList();

        _change = new Timer();
        _change.Duration = 0.5f + RandomTool.NextSingle();
        _change.Looping = true;
        _change.OnTick += OnTick;
        _change.Run(false);


        // The nearest building by centre distance becomes the first target. With no buildings,
        // _closest stays null and GetInputAxis fails.
        var distance = float.MaxValue;
        foreach (var building in _buldings)
        {
            var b = Vector2.Distance(transform.position, building.transform.position);
            if (b < distance)
            {
                distance = b;
                _closest = building;
            }
        }
    }

    private void OnTick(object sender, EventArgs eventArgs)
    {
        _closest = RandomTool.NextChoice(_buldings.ToArray());
    }

    protected override void DoUpdate()
    {
        if (_controller.Dead || _controller.Eating)
        {
            _controller._character.jump = false;
        }
        else
        {
            // Jumps every frame while fleeing.
            _controller._character.Jump();
        }

        // Only touching the current target counts, because the trigger handlers test against
        // _closest.
        if (_colliding)
        {
            _closest.Hide(_controller);
        }

        _change.Update(Time.deltaTime);
    }

    public override Vector2 GetInputAxis()
    {
        if (_controller.Dead || _controller.Eating)
        {
            return new Vector2();
        }

        // Only the sign is used, so the speed is always full. For example, with the enemy at x=4
        // and the entrance at x=1, x = -sign(3) = -1, so it moves left.
        return new Vector2()
        {
            x = -Mathf.Sign(transform.position.x - _closest.Entrance.transform.position.x)
        };
    }

    public override void TriggerEnter(Collider2D collider2D)
    {
        base.TriggerEnter(collider2D);
        if (_controller.Dead || _controller.Eating)
        {
            return;
        }

        // Buildings other than the current target are ignored. A retarget while inside leaves
        // _colliding set until the exit event.
        if (collider2D.CompareTag("Building") && collider2D.gameObject == _closest.gameObject)
        {
            var building = collider2D.GetComponent<Building>();
            _colliding = true;
            building.Hide(_controller);
        }
    }

    public override void TriggerExit(Collider2D collider2D)
    {
        base.TriggerExit(collider2D);
        if (collider2D.CompareTag("Building") && collider2D.gameObject == _closest.gameObject)
        {
            _colliding = false;
        }
    }

    public override void Unhidden()
    {
        base.Unhidden();
        _colliding = false;
        _controller._character.jump = false;
        // Sends the enemy off the building at a speed of 4 to 5 in a random direction before it
        // goes idle.
        _controller._character.velocity = RandomTool.NextUnitVector2() * RandomTool.NextSingle(4, 5);
        _controller.Set<AIIdle>();
    }
}
