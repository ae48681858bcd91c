/*
 * Spawns pooled Cloud objects under this transform on a looping timer driven from Update. The
 * first cloud comes after 0.1 seconds, and each tick then rerolls the delay between TimeMin and
 * TimeMax. Awake publishes the instance as I, which IsMoonOverCloud reads together with
 * CloudsOverMoon.
 */
using UnityEngine;
using UnityEngine.Events;

public class CloudControl : MonoBehaviour 
{
    public Vector2 RangeX;
    public Vector2 RangeY;
    public float TimeMin;
    public float TimeMax;
    public Transform StartPoint;
    public Transform MoonPosition;
    
    public int CloudsOverMoon;
    
    private Timer _cloudCreateTimer;

    public static bool IsMoonOverCloud 
    {
        get 
        {
            // False when no instance exists yet or when CloudsOverMoon is zero or below.
            return I != null && I.CloudsOverMoon > 0;
        }
    }
    
    public static CloudControl I;
    
    void Awake()
    {
        I = this;
    }
    
	void Start () 
    {
	    _cloudCreateTimer = new Timer();
	    _cloudCreateTimer.Duration = 0.1f;
	    _cloudCreateTimer.Looping = true;
	    _cloudCreateTimer.OnTick += delegate
	    {
	        var cloud = GameObjectPool.I.GetObjectForType("Cloud", false);
	        _cloudCreateTimer.Duration = RandomTool.NextSingle(TimeMin, TimeMax);
	        cloud.transform.SetParent(transform);
	        // Offset from StartPoint by a random x and y within the ranges; z is StartPoint's z
	        // plus the cloud's own z.
	        cloud.transform.position = StartPoint.transform.position + 
	            new Vector3(RandomTool.NextSingle(RangeX.x, RangeX.y), RandomTool.NextSingle(RangeY.x, RangeY.y), cloud.transform.position.z);
	        cloud.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
	    };
	    _cloudCreateTimer.Run();
	}
	
	// Update is called once per frame
	void Update () 
    {
	    _cloudCreateTimer.Update(Time.deltaTime);
	}
}
