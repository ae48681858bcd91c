/*
 * Periodically spawns Prefab at this spawner's x and y with a random velocity, up to a cap on how
 * many AIControllers are alive and not eating. Update drives the timer, and its first tick comes
 * after SpawnRate.x seconds.
 */
using System.Linq;
using GameObjectExtensions;
using UnityEngine;

public class GuysSpawner : MonoBehaviour {

    public GameObject Prefab;
    public Vector2 SpawnRate;
    public int MaxCount;

    private Timer _spawnTimer;

    // Use this for initialization
    private void Start()
    {
        _spawnTimer = new Timer();
        _spawnTimer.Looping = true;
        _spawnTimer.Run();
        _spawnTimer.OnTick += OnTick;
        _spawnTimer.Duration = SpawnRate.x;
    }

    private void OnTick(object sender, System.EventArgs eventArgs)
    {
        int currentGuysCount =
                 FindObjectsOfType<AIController>().Count(p => p.Dead == false && p.Eating == false);
        // At the cap nothing spawns and the delay is kept, so the check repeats after the same
        // interval.
        if (currentGuysCount < MaxCount)
        {
            var guy = Prefab.Create();
            guy.transform.position = new Vector3(transform.position.x, transform.position.y, guy.transform.position.z);
            var controller = guy.GetComponent<CharacterController2D>();
            // Random direction at a speed between 3 and 5.
            controller.velocity = (RandomTool.NextUnitVector2() * RandomTool.NextSingle(3f, 5f));
            _spawnTimer.Duration = RandomTool.NextSingle(SpawnRate.x, SpawnRate.y);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        _spawnTimer.Update(Time.deltaTime);
    }
}
