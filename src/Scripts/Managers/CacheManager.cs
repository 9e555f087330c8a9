/*
 * Pools one prebuilt instance per food shape. DownloadFooodShapesInCache instantiates every prefab
 * under cacheParent, keyed by prefab name. InstantiateFoodFromCache hands a shape out by removing
 * it from the dictionary and moving it onto the gameplay wheel. BackFoodToCache restores its
 * pieces and puts it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CacheManager : MonoBehaviour
{
    private static CacheManager _instance;
    public GameObject cacheParent;


    public List<GameObject> shapesPrefabs;
    public Dictionary<string, GameObject> shapesCache = new Dictionary<string, GameObject>();

    public Dictionary<string, List<GameObject>> pieceCache;
    public List<GameObject> burgerPieceCache;
    public List<GameObject> hotdogPieceCache;
    public List<GameObject> donutPieceCache;

    public static CacheManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CacheManager();

            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void DownloadFooodShapesInCache()
    {
        for (int i = 0; i < shapesPrefabs.Count; i++)
        {
            GameObject shapeObj = Instantiate(shapesPrefabs[i], cacheParent.transform);
            // Prefab names are the keys, so two prefabs sharing a name make Add throw.
            shapesCache.Add(shapesPrefabs[i].name, shapeObj);
        }
        gameObject.SetActive(false);
    }
    public GameObject InstantiateFoodFromCache(string shapeID)
    {
        // An id that is not in the cache, for example one already handed out, throws
        // KeyNotFoundException.
        GameObject shapeObj = shapesCache[shapeID];
        shapesCache.Remove(shapeID);
        shapeObj.transform.SetParent(GamePlayManager.Instance.wheel.transform);
  
        return shapeObj;
    }

    public void PrintCacheDictionary()
    {
        foreach (KeyValuePair<string, GameObject> item in shapesCache)
        {
            Debug.Log(item.Key + "    " + item.Value);
        }
    }

    public void BackFoodToCache(string shapeID, GameObject shapeObj)
    {
        Food food = shapeObj.GetComponent<Food>();
        
        if(food != null)
        {
            for (int i = 0; i < food.foodsPieces.Count; i++)
            {
                // Re-shows each piece's parent and turns pieces flagged recreateAsBomb back into
                // ordinary pieces, so the shape is whole on its next use.
                food.foodsPieces[i].transform.parent.gameObject.SetActive(true);

                if(food.foodsPieces[i].GetComponent<FoodPiece>().recreateAsBomb)
                {
                    food.foodsPieces[i].GetComponent<FoodPiece>().SetAsPiece();
                }
            }
            // Restores the count of remaining pieces to the full set.
            food.pieceCount = food.foodsPieces.Count;
            shapeObj.transform.SetParent(cacheParent.transform);
            shapesCache.Add(shapeID, shapeObj);
        }
        else
        {
            Debug.Log("Food == null!");
        }
    }
}
