using System;

// Counts the time given to Update; on reaching Duration it ticks, then starts over (Looping) or stops.
public class Timer
{
    public float Duration;
    public bool Looping;
    public event EventHandler OnTick;

    private float _time;

    public bool IsRunning { get; private set; }

    // a running timer goes on unless restart is asked
    public void Run(bool restart = true)
    {
        if (IsRunning && !restart)
        {
            return;
        }
        _time = 0f;
        IsRunning = true;
    }

    public void Update(float dt)
    {
        if (!IsRunning)
        {
            return;
        }
        _time += dt;
        if (_time < Duration)
        {
            return;
        }
        _time = 0f;
        IsRunning = Looping;
        if (OnTick != null)
        {
            OnTick(this, EventArgs.Empty);
        }
    }
}
