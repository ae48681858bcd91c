/*
 * A MonoBehaviour base with shorthand for the world position and for the rotation about z.
 */
using UnityEngine;

public class JamBehaviour : MonoBehaviour
{
    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    // degrees about z
    public float LocalRotation2d
    {
        get { return transform.localEulerAngles.z; }
        // The x and y angles are kept; only z is replaced.
        set { transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, value); }
    }
}
