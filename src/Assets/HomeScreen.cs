/*
 * Shows the menu with the saved best score and gold from PlayerPrefs, the highest reached level,
 * and a bar of that level over the level count. Until "FirstLaunch" exists, the play button starts
 * level 1 in tutorial mode; after that it opens the map. A finished rewarded video hides the
 * continue screen, adds 10 gold and saves it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class HomeScreen : BaseScreen
{
    public Text score;
    public Text gold;
    public Text levelText;

    public Image progressImage;

    public AudioSource buttonSound;

    private void Start()
    {
        levelText.GetComponent<LocalizedText>().onLoadedLocalization += UpdateUI;
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Show()
    {
        base.Show();

        UpdateUI();
    }


    public void OnPlayButtonTap()
    {
        if (!PlayerPrefs.HasKey("FirstLaunch"))
        {
            // First play uses the default skin, clears the tutorial flag and starts level 1
            // directly.
            Cat.Instance.SetSkin(GameManager.Countries.Normal);

            GamePlayManager.isTutorialComplete = false;

            GameManager.Instance.StartLevel(1);
        }
        else
        {
            GameManager.Instance.map.ShowMap();
        }
    }

    public void UpdateUI()
    {
        score.text = PlayerPrefs.GetInt("score").ToString();
        gold.text = PlayerPrefs.GetInt("gold").ToString();

        string levelLocalizedWord = LocalizationManager.instance.GetLocalizedValue(levelText.GetComponent<LocalizedText>().key);

        levelText.text = levelLocalizedWord + GameManager.Instance.player.theHighestLevel.ToString();
        // The cast to float avoids integer division truncating to 0: level 5 of 20 levels gives
        // 0.25.
        progressImage.fillAmount = (float)GameManager.Instance.player.theHighestLevel / GameManager.Instance.levels.Count;
    }

    /// <summary>
    /// Does nothing when no video is ready, unlike GameOverScreen, which treats that as a failure.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };

            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video pays; the saved gold is read back by UpdateUI.
            case ShowResult.Finished:
                ScreenManager.Instance.continueScreen.Hide();
                GamePlayManager.Instance.player.gold += 10;
                PlayerPrefs.SetInt("gold", GameManager.Instance.player.gold);
                UpdateUI();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
