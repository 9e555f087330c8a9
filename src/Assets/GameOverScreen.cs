/*
 * Presents the end-of-run summary. Each Show counts a loss and, after enough losses, may force a
 * rewarded video. It then saves gold and any new best to PlayerPrefs, uploads the bests through
 * GameSparkesManager, and fills the labels from the player and the game screen. Ads go through
 * ShowRewardedAd, and HandleShowResult runs whatever was queued in onAdsShowingComplete only when
 * the video finishes. Every outcome leaves that delegate null, so a later ad cannot fire a stale
 * action. The reward button pays rewardCount gold once per Show, because GetReward clears
 * IsRewardAvailable and only Show sets it again.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameOverScreen : BaseScreen
{
    public Text scoreText;
    public Text highscoreText;
    public Text highscoreNumber;
    public Text levelText;
    public Text levelNumber;
    public Text goldText;
    public Text levelSliderText;

    public Image levelSliderImage;
    public Button rewardButton;
    public Button mapButton;
    public Text rewardButtonText;

    /// <summary>
    /// rewardCount is the gold added by GetReward and shown on the reward button as a plus sign
    /// followed by the number.
    /// </summary>
    [Header("Parameters")]
    public int rewardCount;
    /// <summary>
    /// Number of counted losses before Show forces a rewarded video; with 3, the third Show since
    /// the last finished forced ad triggers it.
    /// </summary>
    public int countOfLosingForVideo;

    /// <summary>
    /// currentCountOfLosing is incremented on every Show, even offline, and reset only when a
    /// forced ad finishes, so a skipped or failed forced ad is tried again on the next online Show.
    /// </summary>
    [Header("Values for inspecting")]
    public int currentCountOfLosing;
    public int score;
    public int level;
    private int highscore;

    /// <summary>
    /// Filled from LocalizationManager in Show and copied into the labels by UpdateUI; they are
    /// null until the first Show.
    /// </summary>
    string highscoreLocalizedWord;
    string levelLocalizedWord;

    /// <summary>
    /// Enables rewardButton: set true on each Show and false once a reward has been paid.
    /// </summary>
    private bool IsRewardAvailable;

    /// <summary>
    /// Actions are added with += before an ad and run by HandleShowResult. The forced ad and the
    /// reward button both add to onAdsShowingComplete, and every handler queued so far runs on the
    /// next finished video.
    /// </summary>
    private Action onAdsShowingComplete;
    private Action onAdsShowingFailed;

    private void Start()
    {
        // Re-applies the summary whenever localization finishes loading, so the labels follow a
        // language change.
        levelSliderText.GetComponent<LocalizedText>().onLoadedLocalization += UpdateUI;
        UpdateUI();
    }

    public override void Show()
    {
        currentCountOfLosing++;

        if (Application.internetReachability == NetworkReachability.NotReachable) { }
        else
        {
            // The forced ad is only attempted when the device reports some network reachability.
            if (currentCountOfLosing >= countOfLosingForVideo)
            {
                onAdsShowingComplete += OnCompleteShowAdvertisementForLosing;
                // The block screen covers input while the forced ad plays, and showPauseScreen is
                // turned off so leaving the app for the ad does not open the pause screen; every
                // branch of HandleShowResult turns it back on.
                ScreenManager.Instance.blockScreen.SetActive(true);
                ScreenManager.Instance.gameScreen.showPauseScreen = false;
                ShowRewardedAd();
            }
        }

        // Records are saved before the labels are filled, so UpdateUI reads the new best back from
        // the "score" key.
        UpdateLeaderboardData();
        base.Show();

        GamePlayManager.Instance.catAnimator.Play("Idle2");

        IsRewardAvailable = true;

        highscoreLocalizedWord = LocalizationManager.instance.GetLocalizedValue(highscoreText.GetComponent<LocalizedText>().key);
        levelLocalizedWord = LocalizationManager.instance.GetLocalizedValue(levelText.GetComponent<LocalizedText>().key);

        scoreText.text = GameManager.Instance.player.score.ToString();

        levelSliderText.text = ScreenManager.Instance.gameScreen.levelText.text;

        // Refreshing the game screen rebuilds its level label, which UpdateUI below copies into
        // levelSliderText again.
        ScreenManager.Instance.gameScreen.UpdateUI();

        UpdateUI();
    }

    public override void Hide()
    { 
        base.Hide();
    }

    public void UpdateUI()
    {
        // The map button stays disabled until the "FirstLaunch" key exists in PlayerPrefs.
        if (!PlayerPrefs.HasKey("FirstLaunch"))
        {
            mapButton.interactable = false;
        }
        else
        {
            mapButton.interactable = true;
        }

        highscoreNumber.text = PlayerPrefs.GetInt("score").ToString();
        levelNumber.text = GameManager.Instance.player.level.ToString();
        highscoreText.text = highscoreLocalizedWord;
        levelText.text = levelLocalizedWord;
        levelSliderText.text = ScreenManager.Instance.gameScreen.levelText.text;
        levelSliderImage.fillAmount = GamePlayManager.Instance.progressPercent;
        goldText.text = GameManager.Instance.player.gold.ToString();
        // With rewardCount 25 the button reads "+25".
        rewardButtonText.text = "+" + rewardCount.ToString();
        rewardButton.interactable = IsRewardAvailable;
    }

    public void PlayAgain()
    {
        GameManager.Instance.PlayAgain();
    }

    /// <summary>
    /// Ends the run and resets player data, then opens the home screen while "FirstLaunch" is
    /// absent, otherwise the map; only the map branch hides this screen.
    /// </summary>
    public void OnTapBackButton()
    {
        GameManager.Instance.StopGameProcess();
        GameManager.Instance.player.ResetPlayerData();

        if (!PlayerPrefs.HasKey("FirstLaunch"))
        {
            ScreenManager.Instance.homeScreen.Show();
        }
        else
        {
            GameManager.Instance.map.ShowMap();
            Hide();
        }
    }

    public void BackToMap()
    {
        GameManager.Instance.StopGameProcess();
        GameManager.Instance.player.ResetPlayerData();
        GameManager.Instance.map.ShowMap();
        Hide();
    }

    /// <summary>
    /// Writes and uploads a stored best only when the player's current value is strictly higher,
    /// while gold is saved every time. A missing key reads as 0. For example, with a stored score
    /// of 120, a run score of 150 is saved and uploaded, and a run score of 120 changes nothing. A
    /// higher level also updates player.theHighestLevel, which HomeScreen displays.
    /// </summary>
    private void UpdateLeaderboardData()
    {
        if (PlayerPrefs.GetInt("score") < GameManager.Instance.player.score)
        {
            PlayerPrefs.SetInt("score", GameManager.Instance.player.score);
            GameSparkesManager.Instance.UploadScore(GameManager.Instance.player.score);
        }

        PlayerPrefs.SetInt("gold", GameManager.Instance.player.gold);

        if (PlayerPrefs.GetInt("level") < GameManager.Instance.player.level)
        {
            GameManager.Instance.player.theHighestLevel = GameManager.Instance.player.level;
            PlayerPrefs.SetInt("level", GameManager.Instance.player.level);
            GameSparkesManager.Instance.UploadLevel(GameManager.Instance.player.level);
        }

        if (PlayerPrefs.GetInt("bossFight") < GameManager.Instance.player.bossFight)
        {
            PlayerPrefs.SetInt("bossFight", GameManager.Instance.player.bossFight);
            GameSparkesManager.Instance.UploadBossFight(GameManager.Instance.player.bossFight);
        }
    }

    /// <summary>
    /// GetReward runs only if the video finishes; a skipped or failed video clears the queue and
    /// pays nothing.
    /// </summary>
    public void OnTapRewardButton()
    {
        onAdsShowingComplete += GetReward;

        ShowRewardedAd();
    }

    /// <summary>
    /// Adds gold to the in-memory player, which is written to PlayerPrefs on the next Show, and
    /// disables the button until then.
    /// </summary>
    private void GetReward()
    {
        GameManager.Instance.player.gold += rewardCount;

        IsRewardAvailable = false;

        ScreenManager.Instance.gameScreen.UpdateUI();
        UpdateUI();
    }

    private void OnCompleteShowAdvertisementForLosing()
    {
        currentCountOfLosing = 0;

        ScreenManager.Instance.blockScreen.SetActive(false);
    }

    public void Share()
    {
        ScreenManager.Instance.comingSoon.SetActive(true);
    }

    /// <summary>
    /// When no rewarded video is ready the result is handled as Failed at once, so queued actions
    /// are dropped and the block screen is released.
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
        else
        {
            HandleShowResult(ShowResult.Failed);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (onAdsShowingComplete != null)
                {
                    onAdsShowingComplete();
                    onAdsShowingComplete = null;
                }

                ScreenManager.Instance.gameScreen.showPauseScreen = true;

                break;
            // Skipped releases the block screen here, while Finished leaves that to a queued
            // handler such as OnCompleteShowAdvertisementForLosing.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                ScreenManager.Instance.blockScreen.SetActive(false);
                onAdsShowingComplete = null;

                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                ScreenManager.Instance.blockScreen.SetActive(false);
                onAdsShowingComplete = null;

                if (onAdsShowingFailed != null)
                {
                    onAdsShowingFailed();
                    onAdsShowingFailed = null;
                }

                ScreenManager.Instance.gameScreen.showPauseScreen = true;

                break;
        }
    }
}
