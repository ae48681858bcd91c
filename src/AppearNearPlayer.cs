/*
 * Keeps the go object hidden until the player first comes within AppearSDistance of this object,
 * then activates it. Nothing here hides it again.
 */
using UnityEngine;

public class AppearNearPlayer : MonoBehaviour
{
    public GameObject go;
    public float AppearSDistance = 2f;

    void Awake()
    {
        go.SetActive(false);
    }

    void Update()
    {
        if (Vector2.Distance(transform.position, PlayerController.I.transform.position) < AppearSDistance)
        {
            go.SetActive(true);
        }
    }
}
