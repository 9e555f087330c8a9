/*
 * A data holder for a food kind: the sprite to show, the fragment prefabs spawned on a hit, and a
 * shadow object.
 */
using UnityEngine;

public class FoodPieceTemplate : MonoBehaviour
{
    public Sprite sprite;
    public GameObject[] beatenFoodPieces;
    public GameObject shadow;
}
