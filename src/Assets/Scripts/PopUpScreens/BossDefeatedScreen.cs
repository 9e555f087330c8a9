/*
 * Popup shown after a boss fight. It mirrors the game screen's progress, level and score, offers
 * life refills for gold or a rewarded video, and animates a bar toward the fortune wheel. Next
 * either opens the fortune wheel, possibly after an ad, or ends the run and shows the map. Ad
 * outcomes travel through three delegates that are subscribed before ShowRewardedAd.
 * HandleShowResult clears each one on every path, so a subscription fires at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class BossDefeatedScreen : BaseScreen
{

    public int killedBossForFortuneWheel;
    public float timeForUpdateSlider;
    public int priceForMaxHealth;
    public int priceForMaxHealthAndOneMore;

    public Image bossKilledSlider;
    public Button maxHeathAndOneMoreButtonsByVideo;
    public Button maxHeathAndOneMoreButtonsByGold;
    public Button maxHealthButton;
    public Image[] lifes;
    public Text maxHealthPriceText;
    public Text maxHeathAndOneMorePriceText;
    public Text goldText;
    public Image progressBar;
    public Text scoreText;
    public Text levelText;

    /// <summary>
    /// Receives the number of lives to grant; HandleShowResult passes 3.
    /// </summary>
    private Action<int> onAdsShowingComplete;
    private Action onAdsShowingFinished;
    private Action onAdsShowingFailed;

    private void Start()
    {
        // Re-runs UpdateUI whenever localization loads, so the copied texts are refreshed.
        levelText.GetComponent<LocalizedText>().onLoadedLocalization += UpdateUI;      
        UpdateUI();
    }

    public override void Show()
    {
        base.Show();
        maxHealthPriceText.text = priceForMaxHealth.ToString();
        maxHeathAndOneMorePriceText.text = priceForMaxHealthAndOneMore.ToString();
        UpdateUI();
        StartCoroutine(UpdateBossKilledProgress());
    }
    public override void Hide()
    {
        base.Hide();
    }
    public void UpdateUI()
    {
        progressBar.fillAmount = ScreenManager.Instance.gameScreen.progressBar.fillAmount;
        levelText.text = ScreenManager.Instance.gameScreen.levelText.text;
        scoreText.text = ScreenManager.Instance.gameScreen.score.text;
        // A gold refill needs both room for more lives and enough gold. For example, with
        // maxHealthCount 2 and lifeCount 2, the first button is off, but "max and one more" stays
        // on if gold allows. The video button checks lives only.
        maxHealthButton.interactable = GameManager.Instance.player.lifeCount >= GameManager.Instance.maxHealthCount || GameManager.Instance.player.gold < priceForMaxHealth  ? false : true;
        maxHeathAndOneMoreButtonsByGold.interactable = GameManager.Instance.player.lifeCount >= GameManager.Instance.maxHealthCount + 1 || GameManager.Instance.player.gold < priceForMaxHealthAndOneMore  ? false : true;
        maxHeathAndOneMoreButtonsByVideo.interactable = GameManager.Instance.player.lifeCount >= GameManager.Instance.maxHealthCount + 1 ? false : true;

        goldText.text = GameManager.Instance.player.gold.ToString();

        // The first lifeCount hearts turn red and the rest become transparent.
        for (int i = 0; i < lifes.Length; i++)
        {
            if (i < GameManager.Instance.player.lifeCount)
            {
                lifes[i].color = Color.red;
            }
            else
            {
                lifes[i].color = Color.clear;
            }
        }
    }
    /// <summary>
    /// Lerps the fill from its current value to killedBosses / killedBossForFortuneWheel over
    /// timeForUpdateSlider seconds; 2 of 4 kills heads toward 0.5. The float cast stops integer
    /// division, which would give 0 there.
    /// </summary>
    IEnumerator UpdateBossKilledProgress()
    {
        float elapsedTime = 0;
        var startingPos = bossKilledSlider.fillAmount;

        while (elapsedTime < timeForUpdateSlider)
        {
            bossKilledSlider.fillAmount = Mathf.Lerp(startingPos, (float)GameManager.Instance.killedBosses / killedBossForFortuneWheel, (elapsedTime / timeForUpdateSlider));

            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }
    /// <summary>
    /// Reaching the kill threshold leads to the fortune wheel. Otherwise the run stops, lives and
    /// score reset, and the map opens.
    /// </summary>
    public void Next()
    {
        if (GameManager.Instance.killedBosses >= killedBossForFortuneWheel)
        {
            ScreenManager.Instance.gameScreen.Show();
            // Online, the pause screen is disabled and the block screen covers input while the ad
            // plays. ShowFortuneWheel is subscribed to both the finished and the failed delegate,
            // so the wheel opens however the ad ends.
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                ScreenManager.Instance.gameScreen.showPauseScreen = false;
                ScreenManager.Instance.blockScreen.SetActive(true);
                onAdsShowingFinished += GameManager.Instance.ShowFortuneWheel;
                onAdsShowingFailed += GameManager.Instance.ShowFortuneWheel;
                ShowRewardedAd();
            }
            else
            {
                GameManager.Instance.ShowFortuneWheel();
            }
           
            // The counter resets at once, before any ad callback arrives.
            GameManager.Instance.killedBosses = 0;
        }
        else
        {
            GameManager.Instance.StopGameProcess();
            GameManager.Instance.player.ResetPlayerData();
            GameManager.Instance.map.ShowMap();
        }
        Hide();
    }

    public void MaxHealthByGold()
    {
        if(GameManager.Instance.player.gold >= priceForMaxHealth)
        {
            GameManager.Instance.player.gold -= priceForMaxHealth;
            // The caller deducts the gold before IncreaseHealth checks the current life count.
            IncreaseHealth(GameManager.Instance.maxHealthCount);
        }
        else
        {
            Debug.Log("Not enough count of gold!");
        }
    }
    public void MaxAndOneMoreHealthByGold()
    {
        if (GameManager.Instance.player.gold >= priceForMaxHealthAndOneMore)
        {
            GameManager.Instance.player.gold -= priceForMaxHealthAndOneMore;
            IncreaseHealth(GameManager.Instance.maxHealthCount + 1);
        }
        else
        {
            Debug.Log("Not enough count of gold!");
        }
    }


    /// <summary>
    /// Raises lives to lifeCount only when they are lower, never lowering them. It then refreshes
    /// both the game screen and this screen.
    /// </summary>
    private void IncreaseHealth(int lifeCount)
    {
        if (GameManager.Instance.player.lifeCount < lifeCount)
        {
            GameManager.Instance.player.lifeCount = lifeCount;
        }
        ScreenManager.Instance.gameScreen.UpdateUI();
        UpdateUI();
    }

    void MaxAndOneMoreHealth()
    {
        GameManager.Instance.player.lifeCount = 3;
    }
    /// <summary>
    /// A finished ad calls IncreaseHealth(3). A skip or failure clears the subscription, so no
    /// lives are granted.
    /// </summary>
    public void MaxHealthByVideo()
    {
        onAdsShowingComplete += IncreaseHealth;
        ShowRewardedAd();
    }


    public void ShowPauseScreen()
    {
        SettingsManager.Instance.PlayButtonSound();
        ScreenManager.Instance.pauseScreen.Show();
    }
    /// <summary>
    /// If no ad is ready, the failure path runs at once, so failure subscribers such as the fortune
    /// wheel still fire.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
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
                // On success the continue screen is hidden, input is unblocked, and both success
                // delegates run once and are cleared.
                ScreenManager.Instance.continueScreen.Hide();
                ScreenManager.Instance.blockScreen.SetActive(false);
                if(onAdsShowingComplete != null)
                {
                    onAdsShowingComplete(3);
                    onAdsShowingComplete = null;
                }
                if (onAdsShowingFinished != null)
                {
                    onAdsShowingFinished();
                    onAdsShowingFinished = null;
                }
                // The failure delegate is dropped so it cannot fire on a later ad.
                onAdsShowingFailed = null;
                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                onAdsShowingComplete = null;
                // A skipped ad loses the health reward but still runs the finished path, including
                // onAdsShowingFinished.
                goto case ShowResult.Finished;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                ScreenManager.Instance.blockScreen.SetActive(false);
                // On failure both success delegates are dropped before the failure delegate runs.
                onAdsShowingComplete = null;
                onAdsShowingFinished = null;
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
