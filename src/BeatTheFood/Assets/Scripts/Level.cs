/*
 * A plain holder for a level's stage prefabs and its boss prefab, with no logic of its own.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public GameObject[] stagePrefabs;
    public GameObject bossPrefab;
}
