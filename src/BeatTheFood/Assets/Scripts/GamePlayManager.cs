/*
 * Central game-flow singleton that runs a level stage by stage and then a boss fight. StartLevel
 * resets lives and stage and spawns the first food. Each cleared food goes through
 * CreateNewFoodCo, which returns the old food to the cache and spawns the next stage's food. Once
 * all stages are used up, it sets bossFight and spawns the boss. activeStage is a zero-based index
 * before a spawn and one-based after it, so code that runs later reads StageData[activeStage-1].
 * Lives are lost through OnMishit. Reaching zero first offers a continue, and the second time ends
 * the game. gameOver makes CreateNewFoodCo skip one spawn after a bomb explodes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class GamePlayManager : MonoBehaviour
{
    private static GamePlayManager instance;
    public static GamePlayManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GamePlayManager();
            }
            return instance;
        }
    }
    public LevelsData.LevelData level;
    [HideInInspector]
    public List<GameObject> beatenPieces;
    [Header("Setup objects from Scene")]
    public Player player;
    public GameObject shootPanel;
    public GameObject wheel;
    public FoodTweener foodTweener;
    public Animator missingGradient;
    public Animator catAnimator;
    public GameObject catsShadow;
    public AudioSource foodHittingSound;
    [Header("Setup from Assets")]
    public GameObject catBomb;
    public Sprite bombSprite;
    [Header("Parameters")]
    public float timeBeforeCreatingFood;
    public int countOfMaxLife;
    [Header("FOR VALUES INSPECTING")]
    public GameObject food;
    public List<GameObject> pieceOfCurrentFood;
    public float levelSpeedScale;
    public int activeStage;
    public int activeLevel;
    public float levelProgress;
    public float stageProgress;
    public float progressPercent;
    public bool isAvailableToContinue;
    [HideInInspector]
    public bool bossFight;
    public bool touchBomb;
    public bool immortality;
    public bool gameOver;
    public static bool isTutorialComplete;

    public Coroutine onBombExplosionCo;

    public enum Direction
    {
        Left,
        Right,
        Variable
    }
    private void Awake()
    {
        // The scene object sets itself as the instance on Awake, and other scripts reach it
        // through Instance.
        instance = this;
    }
    void Start()
    {
        SetStartCatPosition();
    }

    public void StartLevel(int currentLevel)
    {
        ScreenManager.Instance.gameScreen.Show();
        Shooter.Instance.CreateNewWeapon();
        ScreenManager.Instance.homeScreen.Hide();

        activeLevel = currentLevel;
        GameManager.Instance.player.level = activeLevel;
        activeStage = 0;
        level = GameManager.Instance.levels[activeLevel - 1];
        player.lifeCount = 2;
        // activeStage is 0 here, so progress starts at 0.
        progressPercent = (float)activeStage / (level.StageData.Length+1);
        levelSpeedScale = level.StageData[activeStage].Speed;
        Instance.catAnimator.gameObject.GetComponent<MeshRenderer>().enabled = true;
        Instance.catsShadow.SetActive(true);
        isAvailableToContinue = true;
        // CreateNewFood spawns the stage's food and advances activeStage. StartRotate must come
        // after it so it reads the stage just spawned.
        CreateNewFood();
        foodTweener.StartRotate();
    }
    public void OnStartToPlay()
    {
        Instance.catAnimator.gameObject.GetComponent<MeshRenderer>().enabled = true;
        Instance.catsShadow.SetActive(true);
        isAvailableToContinue = true;
        CreateNewFood();
        foodTweener.StartRotate();
    }

    private void SetStartCatPosition()
    {
        // This is 20% across and 10% up the screen; z = 10 is the distance from the camera for
        // ScreenToWorldPoint.
        Vector3 pos = new Vector3(Camera.main.pixelWidth * 0.2f, Camera.main.pixelHeight * 0.1f, 10);
        catAnimator.gameObject.transform.position = Camera.main.ScreenToWorldPoint(pos);
    }

    public IEnumerator CreateNewFoodCo(GameObject sender = null)
    {
        shootPanel.SetActive(false);
        // The old food stays for timeBeforeCreatingFood before it is removed. DeleteFood runs
        // before CreateNewFood so that activeStage-1 still names the finished stage's prefab for
        // the cache.
        yield return new WaitForSeconds(timeBeforeCreatingFood);
        if (sender != null)
        {
            DeleteFood(sender);
        }
        if (!gameOver)
        {         
            CreateNewFood();
        }
        else
        {
            // If a bomb went off, this pass skips spawning and only clears the flag.
            gameOver = false;
        }
        yield return null;
    }
    public void CreateNewFood()
    {
        stageProgress = 0;
        pieceOfCurrentFood = null;
        if (activeStage < level.StageData.Length)
        {
            shootPanel.SetActive(true);
            food = CacheManager.Instance.InstantiateFoodFromCache(level.StageData[activeStage].FoodPrefab.name);
            FindAllActivePiecesOfFood();
            // Bombs are placed before OnSpawnFood so each piece's recreateAsBomb is already set
            // when it builds its sprite and collider.
            ReplacePieceOfFoodWithBomb(level.StageData[activeStage].BombOnStage);
            food.GetComponent<Food>().OnSpawnFood();
            levelSpeedScale = level.StageData[activeStage].Speed;
            activeStage++;
            bossFight = false;
            CalculateProgressPercent();
        }
        else
        {
            bossFight = true;
            levelSpeedScale = level.BossSpeedScale;
            StartCoroutine(StartFightWithBoss());
            progressPercent = 1;
        }

        foodTweener.StartRotate();
        ScreenManager.Instance.gameScreen.UpdateUI();
    }
    private void FindAllActivePiecesOfFood()
    {
        pieceOfCurrentFood = food.GetComponent<Food>().foodsPieces;
    }
    /// <summary>
    /// Each bomb redraws random indices until one lands on a piece that is neither blocked nor
    /// already a bomb. The while loop ends only when such a piece is found, so the food needs at
    /// least replaceCount eligible pieces. Each bomb lowers Food.pieceCount, so bombs are not
    /// counted toward clearing.
    /// </summary>
    private void ReplacePieceOfFoodWithBomb(int replaceCount)
    {
        bool searching = true;      
        for (int i = 0; i < replaceCount; i++)
        {
            searching = true;
            while (searching)
            {
                int randomIndex = Random.Range(0, pieceOfCurrentFood.Count); 
                for (int k = 0; k < pieceOfCurrentFood.Count; k++)
                {
                    if (k == randomIndex && pieceOfCurrentFood[k].GetComponent<FoodPiece>() != null)
                    {
                        if (pieceOfCurrentFood[k].GetComponent<FoodPiece>().blockTransformToBomb == false && pieceOfCurrentFood[k].GetComponent<FoodPiece>().recreateAsBomb == false)
                        {
                            pieceOfCurrentFood[k].GetComponent<FoodPiece>().recreateAsBomb = true;
                            food.GetComponent<Food>().pieceCount--;
                            searching = false;
                        }
                        else
                        {
                            searching = true;
                        }
                    }
                }
            }
        }
    }
    public void CalculateProgressPercent()
    {
        if (bossFight)
        {
            progressPercent = 1;
            return;
        }
        // With 4 stages, the second spawned (activeStage 2) and stageProgress 0.5, the result is
        // 1/4 + 0.05 = 0.3.
        levelProgress = (float)(activeStage-1) / level.StageData.Length;
        progressPercent = levelProgress + stageProgress*.1f;
    }
    private IEnumerator StartFightWithBoss()
    {
        ScreenManager.Instance.bossFightPopup.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        if (GameManager.Instance.player.lifeCount > 0)
        {
            CreateBoss();
        }
        yield return new WaitForSeconds(0.75f);
        ScreenManager.Instance.bossFightPopup.SetActive(false);

    }

    public void OnBombExplosion(GameObject go)
    {
        touchBomb = true;
        gameOver = true;
        shootPanel.SetActive(false);
        DeleteAllBeatenPieces();
        // The bomb sprite is hidden at once, and its explosion effect appears in the coroutine.
        go.GetComponent<SpriteRenderer>().color = Color.clear;
        
        ScreenManager.Instance.blockScreen.SetActive(true);
        onBombExplosionCo = StartCoroutine(OnBombExplosionCo(go));
    }

    public IEnumerator OnBombExplosionCo(GameObject go)
    {

        Instantiate(catBomb, go.transform.position, catBomb.transform.rotation);
        if (go != null && go.transform.parent.gameObject != null)
        {
            go.transform.parent.gameObject.SetActive(false);
        }
        catAnimator.Play("IdleToCharred");
        SettingsManager.Instance.PlayBombExplosion();
        yield return new WaitForSeconds(1.5f);
        
        Shooter.Instance.CreateNewWeapon();
        ScreenManager.Instance.blockScreen.SetActive(false);
        // Subtracting the player's whole remaining life count drops lives to zero, which leads
        // into OnLoseAllLifes unless immortality is set.
        Instance.OnMishit(GameManager.Instance.player.lifeCount);
        ScreenManager.Instance.gameScreen.UpdateUI();
        shootPanel.SetActive(true);
        gameOver = false;
    }

    public void CreateBoss()
    {
        shootPanel.SetActive(true);
        // The boss is parented under this manager, so DeleteFood's child sweep during a boss fight
        // removes it.
        food = Instantiate(level.BossPrefab, transform);
    }

    public void DeleteFood(GameObject f = null)
    {
        if (f != null)
        {
            // The cache key is the prefab name of the stage just played (activeStage-1).
            CacheManager.Instance.BackFoodToCache(level.StageData[activeStage-1].FoodPrefab.name, f);
            food = null;
        }
        if (bossFight)
        {
            foreach (Transform t in transform)
            {
                Destroy(t.gameObject);
            }
        }
    }
    public void DeleteAllBeatenPieces()
    {
        foreach (GameObject c in beatenPieces)
        {
            if (c != null)
            {
                Destroy(c);
            }
        }
        beatenPieces.Clear();
    }

    public void RestoreHealth()
    {
        player.lifeCount = GameManager.Instance.maxHealthCount;
    }
    public void OnMishit(int lostLifes)
    {

        // With immortality set, no lives are taken, but the flash still plays and the zero-life
        // check still runs.
        if (!immortality)
        {  
            player.lifeCount -= lostLifes;
        }           
        missingGradient.Play("MissingGradient");
        if (player.lifeCount <= 0)
        {
            OnLoseAllLifes();
        }

    }
    public void OnLoseAllLifes()
    {
        // Only one continue is offered per level; StartLevel and OnStartToPlay turn it back on.
        if (isAvailableToContinue)
        {
            ScreenManager.Instance.continueScreen.Show();
            isAvailableToContinue = false;
        }
        else
        {
            GameManager.Instance.GameOver();
        }
        Thrower.Instance.DeleteAllWeapons();
    }
 
}
