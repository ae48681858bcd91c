/*
 * Idle AI that sends its Direction as input on the first call only, then gives no input while a
 * turn timer runs. When the timer has stopped and Turn is set, it picks a random horizontal sign
 * and restarts the timer with a new random duration. Noticing a player who is not dead switches
 * the controller to AIHide.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class AIIdle : AIBehaviour {
    public int Direction;
    private Timer _turnTimer;

    public bool Turn = true;
    private bool _start = true;

	public float TurnTimer = 1.5f;
	public float RandomTurnTimer = 1f;

	void Awake()
    {
        _turnTimer = new Timer();
		// The first wait is TurnTimer plus a random share of RandomTurnTimer.
		_turnTimer.Duration = TurnTimer + RandomTool.NextSingle() * RandomTurnTimer;
        _turnTimer.Run();
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        _turnTimer.Update(Time.deltaTime);
    }

    public override void NoticedPlayer()
    {
        base.NoticedPlayer();
        if (!PlayerController.I.Dead)
        {
            _controller.Set<AIHide>();
        }
       
    }

    public override Vector2 GetInputAxis()
    {
        if (_start)
        {
            _start = false;
            return new Vector2(Direction, 0);
        }
        if (_turnTimer.IsRunning)
        {
            return new Vector2();
        }

        if (Turn)
        {
			// Later waits ignore both public timer fields and use a fixed base of 2 seconds plus a
			// random share of 1.5.
			_turnTimer.Duration = 2f+RandomTool.NextSingle()*1.5f;
            _turnTimer.Run();
            return new Vector2(RandomTool.NextSign(), 0);
        }
        return new Vector2();
    }

}
