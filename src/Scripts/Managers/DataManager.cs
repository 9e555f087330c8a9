/*
 * Serves the level list from an asset in Resources, loading it lazily on first access of
 * LevelData.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    private static DataManager _instance;

    private List<LevelsData.LevelData> _levelData;



    public static DataManager Instance {
        // Creates a persistent GameSettingsManager object carrying this component when none has
        // registered yet.
        get {
            if (_instance == null) {
                GameObject gameSettingsManager = new GameObject("GameSettingsManager");
                _instance = gameSettingsManager.AddComponent<DataManager>();
                DontDestroyOnLoad(gameSettingsManager);
            }
            return _instance;
        }
    }

    private void Awake()
    {
      
        _instance = this;
    }
    public List<LevelsData.LevelData> LevelData
    {
        get
        {
             // Stays null after a failed load, so each later access retries the load.
             if (_levelData == null)
            {
                LoadLevelsData();
            }
            return _levelData;

        }
    }

    public void LoadLevelsData()
    {
        // Loads from Resources/LevelsData/LevelsData; a missing asset is logged and leaves
        // _levelData unchanged.
        LevelsData.LevelDataStorage levelData = Resources.Load<LevelsData.LevelDataStorage>("LevelsData/LevelsData");
        
        if(levelData == null)
        {
            Debug.LogError("LevelsData == null");
        }
        else
        {
            _levelData = levelData.LevelData;
          
        }
    }
}
