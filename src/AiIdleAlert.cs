/// <summary>
/// An idle behaviour whose reaction to noticing the player is to hand control to AIShoot on the
/// same object.
/// </summary>
public class AiIdleAlert : AIIdle
{
    public override void NoticedPlayer()
    {
        _controller.Set<AIShoot>();
    }
}
