using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PrefabList-", menuName = "PrefabList/Prefab List", order = 1)]
public class ItemsList : ScriptableObject
{
    // Stores all the GameItem prefabs as a list that can be easily accessed for spawning objects.

    public List<GameObject> prefabs;
}
