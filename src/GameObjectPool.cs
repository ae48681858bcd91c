/*
 * Objects are kept in one list per type name. GetObjectForType reactivates the first inactive
 * object of that type. If there is none, it returns null when onlyPooled is set, and otherwise
 * instantiates the prefab whose name equals the type and adds the copy to the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// An object goes back to the pool by deactivating itself.
public class GameObjectPool : MonoBehaviour
{
    public static GameObjectPool I;

    public GameObject[] Prefabs;

    private readonly Dictionary<string, List<GameObject>> _made = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        I = this;
    }

    public GameObject GetObjectForType(string type, bool onlyPooled)
    {
        List<GameObject> made;
        if (!_made.TryGetValue(type, out made))
        {
            made = new List<GameObject>();
            _made[type] = made;
        }

        var pooled = made.FirstOrDefault(p => p != null && !p.activeSelf);
        if (pooled != null)
        {
            pooled.SetActive(true);
            return pooled;
        }
        if (onlyPooled)
        {
            return null;
        }

        // First throws when no prefab has that name.
        var copy = Instantiate(Prefabs.First(p => p.name == type));
        made.Add(copy);
        return copy;
    }
}
