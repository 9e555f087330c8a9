/*
 * Popup that offers to continue a run. A countdown drains a ring and calls GameOver when it ends,
 * unless the player pays gold or watches a rewarded video. ContinueToPlay restores health and
 * creates food if none exists. Hide stops the countdown and resets the animations. The countdown
 * handle is kept so the ad flow can stop it, and restart it from the full time after a skip or
 * failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ContinueScreen : BaseScreen
{
    public float countdownTime;

    public int priceForContinue;

    [SerializeField] private Image countdownImage;
    [SerializeField] private Image countdownImageShadow;
    [SerializeField] private Text spendGoldButtonText;
    [SerializeField] private Text levelSliderText;
    [SerializeField] private Text goldText;
    [SerializeField] private Image levelSliderImage;
    [SerializeField] private Animator videoButtonAnimator;
    [SerializeField] private Animator cryingCatAnimator;
    [SerializeField] private Button maxHealthButton;
    [SerializeField] private AudioSource coundownSound;
    private Action onAdsShowingComplete;
    private Action onAdsShowingFailed;

    private Coroutine countdown;
    void Start()
    {
        spendGoldButtonText.text = priceForContinue.ToString();
        levelSliderText.GetComponent<LocalizedText>().onLoadedLocalization += UpdateUI;
        UpdateUI();
    }

    /// <summary>
    /// The fill falls from 1 to 0 as elapsed/countdownTime rises; 2 s into 5 s gives 0.6. GameOver
    /// is reached only if nothing stops the coroutine first.
    /// </summary>
    IEnumerator Countdown()
    {     
        coundownSound.Play();
        float elapsedTime = 0;
        while (elapsedTime <= countdownTime)
        {
            countdownImage.fillAmount = (elapsedTime / countdownTime) * (-1) + 1;

            elapsedTime += Time.deltaTime;
            yield return null;
        }
        coundownSound.Stop();
        GameManager.Instance.GameOver();
    }

    /// <summary>
    /// While offline the tap does nothing and the countdown keeps running.
    /// </summary>
    public void OnWatchingVideo()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        ScreenManager.Instance.gameScreen.showPauseScreen = true;
        ShowRewardedAd();

    }
    public void OnBuyContinueByGold()
    {
        SpendGold();
    }
    /// <summary>
    /// Without enough gold it only logs, and the countdown continues.
    /// </summary>
    public void SpendGold()
    {
      
        if (GameManager.Instance.player.gold < priceForContinue)
        {
            Debug.Log("Not enough count of gold!");
        }
        else
        {
            GameManager.Instance.player.gold -= priceForContinue;

            ContinueToPlay();
        }

    }

   
    /// <summary>
    /// Hide stops the countdown, so GameOver is not reached after continuing.
    /// </summary>
    public void ContinueToPlay()
    {
        GamePlayManager.Instance.RestoreHealth();
        ScreenManager.Instance.gameScreen.UpdateUI();
        Hide();

        // Creates new food only if none exists.
        if (GamePlayManager.Instance.food == null)
        {
            GamePlayManager.Instance.CreateNewFood();
        }
    }

    public override void Show()
    {
        base.Show();
        
        GamePlayManager.Instance.catAnimator.Play("Idle2");
        cryingCatAnimator.Play("IdleToCry");
        videoButtonAnimator.Play("PulsingAnimation");
        UpdateUI();
        countdown = StartCoroutine(Countdown());
    }

    public void UpdateUI()
    {
        levelSliderImage.fillAmount = GamePlayManager.Instance.progressPercent;
        levelSliderText.text = ScreenManager.Instance.gameScreen.levelText.text;
        goldText.text = GameManager.Instance.player.gold.ToString();
        // Enabled only when gold is at least priceForContinue.
        maxHealthButton.interactable = GameManager.Instance.player.gold < priceForContinue ? false : true;
    }
    public override void Hide()
    {
        // The handle is null only before the first Show.
        if (countdown != null)
        {
            StopCoroutine(countdown);
            coundownSound.Stop();
        }
            base.Hide();
        cryingCatAnimator.Play("Idle2");
        videoButtonAnimator.gameObject.transform.localScale = Vector3.one;
        videoButtonAnimator.Play("Idle");
        countdownImage.fillAmount = 0;
    }
    /// <summary>
    /// If no ad is ready, nothing happens and the countdown continues. Otherwise the countdown and
    /// its sound stop first, so GameOver cannot fire while the ad plays.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            StopCoroutine(countdown);
            coundownSound.Stop();
            onAdsShowingComplete += ContinueToPlay;
            videoButtonAnimator.gameObject.transform.localScale = Vector3.one;
            videoButtonAnimator.Play("Idle");
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);

            
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Hide runs before ContinueToPlay, which then calls Hide a second time.
                ScreenManager.Instance.continueScreen.Hide();
                if (onAdsShowingComplete != null)
                {
                    onAdsShowingComplete();
                    onAdsShowingComplete = null;
                }
                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                onAdsShowingComplete = null;
                // Restarts from zero elapsed time, so the player gets the full countdown again
                // instead of the time that was left.
                countdown = StartCoroutine(Countdown());
                ScreenManager.Instance.gameScreen.showPauseScreen = true;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                onAdsShowingComplete = null;
                countdown = StartCoroutine(Countdown());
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
