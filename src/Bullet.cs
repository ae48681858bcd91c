/*
 * A bullet moves in a straight line along the direction Fire gives it. Each Fire restarts its life
 * timer, which deactivates the bullet after LifeTime seconds and so returns it to the pool.
 * Hitting a player that is not its owner kills that player and deactivates the bullet at once.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float Speed = 4f;
    public float LifeTime = 2f;

    private Vector2 _direction;
    private GameObject _owner;
    private Timer _lifeTimer;

    void Awake()
    {
        _lifeTimer = new Timer();
        _lifeTimer.Duration = LifeTime;
        _lifeTimer.OnTick += (sender, args) => gameObject.SetActive(false);
    }

    public void Fire(Vector2 direction, GameObject owner)
    {
        _direction = direction;
        _owner = owner;
        _lifeTimer.Run(true);
    }

    void Update()
    {
        // Each step is direction × Speed × frame time, so a direction of length 1 moves Speed
        // units a second.
        transform.position += (Vector3)(_direction * (Speed * Time.deltaTime));
        _lifeTimer.Update(Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var player = other.GetComponent<PlayerController>();
        if (player != null && other.gameObject != _owner)
        {
            player.Die();
            gameObject.SetActive(false);
        }
    }
}
