using UnityEngine;

public enum PlayerState
{
    Human,
    Bat,
    Dog
}

// What the guys ask of the player; its own input and collision code is not here.
public class PlayerController : MonoBehaviour
{
    public static PlayerController I;

    public bool Dead;
    public bool IsHidden;
    public PlayerState State;

    void Awake()
    {
        I = this;
    }

    public float DistanceTo(Vector3 point)
    {
        return Vector2.Distance(transform.position, point);
    }

    // from the point to the player
    public Vector2 DirectionFrom(Vector3 point)
    {
        return ((Vector2)(transform.position - point)).normalized;
    }

    public void Die()
    {
        Dead = true;
    }
}
