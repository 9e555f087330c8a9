/*
 * Drives the in-run HUD from the referenced Player: score, gold, one heart per life, a level label
 * and a progress bar eased toward GamePlayManager.progressPercent. UpdateUI runs on Show and on
 * every localization reload. OnApplicationPause opens the pause screen unless showPauseScreen is
 * off, which GameOverScreen sets while an ad plays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : BaseScreen
{
    [Header ("UI Attributes")]
    public Text score;
    public Text gold;
    public Image[] lifes;
    public Button backButton;
    public Image progressBar;
    public Text levelText;

    public bool showPauseScreen;

    [Space]
    public Player player;

    private void Start()
    {
        levelText.GetComponent<LocalizedText>().onLoadedLocalization += UpdateUI;
    }

    public void UpdateUI()
    {
        score.text = player.score.ToString();
        gold.text = player.gold.ToString();

        // Hearts beyond lifeCount are made transparent rather than removed; with 3 lives and 5
        // images, indices 0 to 2 are red and 3 to 4 clear.
        for (int i = 0; i < lifes.Length; i++)
        {
            if (i < player.lifeCount)
            {
                lifes[i].color = Color.red;
            }
            else
            {
                lifes[i].color = Color.clear;
            }
        }

        // A coroutine cannot start on an inactive object, so the bar is animated only while this
        // screen is active.
        if (gameObject.activeSelf)
        {
            StartCoroutine(UpdateLevelSlider(GamePlayManager.Instance.progressPercent, 0.5f));
        }

        int levelNumber = GamePlayManager.Instance.activeLevel;

        string levelWord = LocalizationManager.instance.GetLocalizedValue(levelText.GetComponent<LocalizedText>().key);

        levelText.text = levelWord + levelNumber.ToString();
    }

    /// <summary>
    /// Lerps fillAmount from its current value to currentValue over the given seconds, one step per
    /// frame. It then sets the exact target, since the last step stops short of it.
    /// </summary>
    public IEnumerator UpdateLevelSlider(float currentValue, float time)
    {
        float elapsedTime = 0;
        float startingPos = progressBar.fillAmount;

        while (elapsedTime < time)
        {
            progressBar.fillAmount = Mathf.Lerp(startingPos, currentValue, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        progressBar.fillAmount = currentValue;
    }

    public override void Show()
    {
        base.Show();
        // Resetting to 0 makes the bar animate up from empty on every Show.
        progressBar.fillAmount = 0;
        UpdateUI();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void ShowPauseScreen()
    {
        ScreenManager.Instance.pauseScreen.Show();
    }

    void OnApplicationPause(bool pause)
    {
        if(showPauseScreen)
        {
            ShowPauseScreen();
        }
    }
}
