/*
 * Central registry of every screen and popup, reached through the static Instance that Awake sets
 * to the scene object. Other screens use it to switch views and toggle the block screen and
 * popups. HideScreensOnBackToMenu closes the four in-run screens together. On Start it asks the
 * weapons screen to load its data.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
    private static ScreenManager instance;

    public static ScreenManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ScreenManager();
            }
            return instance;
        }
    }

    [Header("Screens")]
    public GameScreen gameScreen;
    public HomeScreen homeScreen;
    public ContinueScreen continueScreen;
    public SetUserNameScreen setUserNameScreen;
    public BossDefeatedScreen bossDefeatedScreen;
    public GameOverScreen gameOverScreen;
    public PreloadingScreen preloadingScreen;
    public WeaponsScreen weaponsScreen;
    public PauseScreen pauseScreen;
    public ShopScreen shopScreen;
    public LeaderboardScreen leaderboardScreen;

    public GameObject blockScreen;

    [Header("Popups")]
    public GameObject bossFightPopup;
    public GameObject beforeFortuneWheelPopup;
    public GameObject onAllLevelsCompletePopup;
    public GameObject notAwailablePopup;
    public GameObject weaponComingSoon;
    public GameObject comingSoon;

    void Awake()
    {
        // Awake runs before every Start, so scripts that read Instance from Start onward get this
        // object.
        instance = this;
    }

    public void HideScreensOnBackToMenu()
    {
        continueScreen.Hide();
        bossDefeatedScreen.Hide();
        gameScreen.Hide();
        gameOverScreen.Hide();
    }

    public void LoadWeaponsToWeaponsScreen()
    {
        weaponsScreen.LoadWeaponsData();
    }

    void Start()
    {
        LoadWeaponsToWeaponsScreen();
    }

    void Update()
    {

    }
}
