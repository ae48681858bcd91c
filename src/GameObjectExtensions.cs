using UnityEngine;

namespace GameObjectExtensions
{
    public static class GameObjectCreate
    {
        // a live copy of the prefab
        public static GameObject Create(this GameObject prefab)
        {
            return Object.Instantiate(prefab);
        }
    }
}
