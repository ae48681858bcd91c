/*
 * Calls OnDie on every update, for as long as this behaviour stays active after the boss's health
 * runs out.
 */
using UnityEngine;

public class BossDie : AIBehaviour
{
    protected override void DoUpdate()
    {
        OnDie();
    }
}
