/*
 * Tracks how many pieces of the current food are still to be hit. Each FoodPiece hit calls
 * OnHitPiece. That either updates the stage's fraction cleared or, once the count reaches zero,
 * awards gold and asks GamePlayManager to swap in the next food. pieceCount is lowered by
 * GamePlayManager for each piece made into a bomb, so bombs are not needed to clear the food.
 */
using UnityEngine;
using System.Collections.Generic;


public class Food : MonoBehaviour
{
    public List<GameObject> foodsPieces;
    public List<GameObject> allPieces;
    public int pieceCount;
    private int maxPieceCount;
    private void Start()
    {
        // maxPieceCount takes whatever pieceCount holds when Start runs, and it is the base of the
        // progress fraction.
        maxPieceCount = pieceCount;
    }
    public void OnSpawnFood()
    {
        for (int i = 0; i < foodsPieces.Count; i++)
        {
            foodsPieces[i].GetComponent<FoodPiece>().OnInstantiate();
        }
    }
    public void EqualLists()
    {
        // This shares the same list object, so changes through either field show in both.
        allPieces = foodsPieces;
    }
    public void OnHitPiece()
    {
        pieceCount--;
        if (pieceCount <= 0)
        {
            StartCoroutine(GamePlayManager.Instance.CreateNewFoodCo(gameObject));
            GameManager.Instance.player.gold++;
            ScreenManager.Instance.gameScreen.UpdateUI();
        }
        else
        {
            // With a max of 8 and 6 left, stageProgress is 2/8 = 0.25.
            GamePlayManager.Instance.stageProgress = (float)(maxPieceCount - pieceCount) / maxPieceCount;
        }
    }
}
