/*
 * Central game flow controller. At startup it copies the level data, fills the food cache and
 * initialises ads. It then routes menu actions, game over and boss victories to the screen, weapon
 * and gameplay singletons. Player progress is persisted through SaveGameData, which writes the
 * best score, level and boss count to PlayerPrefs and uploads new records through
 * GameSparkesManager. That save runs when a game stops, restarts or the application quits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{

    #region Fields
    private static GameManager instance;
    
    public int killedBosses;
    public int maxHealthCount;
    public Player player;
    public GameObject fortuneWheel;
    public MapController map;

    public List<LevelsData.LevelData> levels = new List<LevelsData.LevelData>();

    public CacheManager cacheManager;




   


    public enum Countries
    {
        USA, Japan, Normal
    }


    #endregion

    #region Properties 
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();

            }
            return instance;
        }
    }

    #endregion

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Copies the list so later edits to levels leave DataManager's list untouched.
        levels = new List<LevelsData.LevelData>(DataManager.Instance.LevelData);
        CacheManager.Instance.DownloadFooodShapesInCache();
        Application.targetFrameRate = 60;

        // Ads are initialised only on platforms the Advertisement API supports.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_GAME_ID",false);
        }
    }
    public void StartLevel(int level)
    {
        GamePlayManager.Instance.StartLevel(level);
    }


    public void StopGameProcess()
    {

        // Progress is saved before the weapons and food are torn down.
        SaveGameData();
        ScreenManager.Instance.HideScreensOnBackToMenu();
        Thrower.Instance.DeleteAllWeapons();
       
        Shooter.Instance.DeleteWeapon();
        GamePlayManager.Instance.DeleteFood(GamePlayManager.Instance.food);
        ScreenManager.Instance.blockScreen.SetActive(false);
    }

    #region Game Menu
    public void BackToHomeScreen()
    {
        ScreenManager.Instance.homeScreen.Show();
    }

    public void PlayAgain()
    {
         SaveGameData();
        Instance.player.ResetPlayerData();
        ScreenManager.Instance.HideScreensOnBackToMenu();
        // Lives return to GamePlayManager's maximum before the active level restarts.
        player.lifeCount = GamePlayManager.Instance.countOfMaxLife;
        ScreenManager.Instance.gameScreen.Show();
        GamePlayManager.Instance.StartLevel(GamePlayManager.Instance.activeLevel);
    }

    #endregion

    #region Game Over Methods
    public void GameOver()
    {
        StopGameProcess();
        ScreenManager.Instance.gameScreen.Hide();
        ScreenManager.Instance.gameOverScreen.Show();
        ScreenManager.Instance.continueScreen.Hide();
    }
    #endregion

    #region Boss Defeated Methods
    public void OnBossDefeated()
    {
        UnlockNextLevels();

        // A defeated boss is worth 3 gold; the UI is refreshed right after so the new total shows.
        player.gold += 3;
        ScreenManager.Instance.gameScreen.UpdateUI();
        killedBosses++;
        player.bossFight++;

        ScreenManager.Instance.bossDefeatedScreen.Show();
        ScreenManager.Instance.gameScreen.Hide();

        GamePlayManager.Instance.shootPanel.SetActive(true);
    }
    public void UnlockNextLevels() {

        // Reloads the stored list first so new unlocks merge with what was saved.
        map.LoadUnlockedLevelsData();


        if (GamePlayManager.Instance.level.UnlockingLevelsOnComplete != null)
        {
            for (int i = 0; i < GamePlayManager.Instance.level.UnlockingLevelsOnComplete.Length; i++)
            {
                // Example: unlocked [1, 2] and UnlockingLevelsOnComplete [2, 3] skip 2 and add 3;
                // levelsForUnlocking is set only when at least one level is new.
                if (map.unlockedLevels.Contains(GamePlayManager.Instance.level.UnlockingLevelsOnComplete[i])) continue;

                map.levelsForUnlocking = GamePlayManager.Instance.level.UnlockingLevelsOnComplete;
                map.unlockedLevels.Add(GamePlayManager.Instance.level.UnlockingLevelsOnComplete[i]);

            }

        }
        map.SaveUnlockedLevelsData();
    }
    #endregion

    #region PlayerData Methods
    public void SaveGameData()
    {
        // GetInt returns 0 for a missing key, so the first positive score is always written.
        // Score, level and bossFight are written and uploaded only when they beat the stored
        // record.
        if (PlayerPrefs.GetInt("score") < player.score)
        {
            PlayerPrefs.SetInt("score", player.score);
            GameSparkesManager.Instance.UploadScore(player.score);
        }

        // Gold, unlike the records, is overwritten unconditionally.
        PlayerPrefs.SetInt("gold", player.gold);

        if (PlayerPrefs.GetInt("level") < player.level)
        {
            player.theHighestLevel = player.level;
            PlayerPrefs.SetInt("level", player.level);
            GameSparkesManager.Instance.UploadLevel(player.level);
        }
        if (PlayerPrefs.GetInt("bossFight") < player.bossFight)
        {
            PlayerPrefs.SetInt("bossFight", player.bossFight);
            GameSparkesManager.Instance.UploadBossFight(player.bossFight);
        }

    }

    public void ShowFortuneWheel()
    {
        fortuneWheel.SetActive(true);
    }
    #endregion

    private void OnApplicationQuit()
    {
        SaveGameData();
    }

}
