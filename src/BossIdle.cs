/*
 * The boss's waiting behaviour. Noticing the player, or being hit by a dead enemy, switches it to
 * BossChase unless the player is dead.
 */
using UnityEngine;

public class BossIdle : AIIdle
{
    public override void NoticedPlayer()
    {
        Chase();
    }


    public override void OnCollisionWithGuy()
    {
        base.OnCollisionWithGuy();
        Chase();
        // The hit is charged to the BossChase singleton. No death check is made here, unlike in
        // BossChase.OnCollisionWithGuy.
        BossChase.I.Health--;
    }

    private void Chase()
    {
        if (!PlayerController.I.Dead)
        {
            _controller.Set<BossChase>();
        }
    }
}
