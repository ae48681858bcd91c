/*
 * Singleton set in Awake that holds the per-level flags for bat and dog availability.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour
{
    public static LevelSettings I;

    public bool BatAvailable;
    public bool DogAvailable;
    
    void Awake()
    {
        I = this;
    }
}
