/*
 * Pause menu, opened through GameScreen.ShowPauseScreen. It mirrors SettingsManager's sound and
 * vibration flags with "off" signs and lets the player toggle them, resume, or leave the run for
 * the map. UpdateUI re-applies each current flag through the Turn methods, so those calls also go
 * to SettingsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : BaseScreen
{
    public Button mapButton;

    public GameObject soundOffSign;
    public GameObject vibrationOffSign;

    private void Start()
    {

    }

    public override void Show()
    {
        base.Show();

        UpdateUI();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void UpdateUI()
    {
        if (!PlayerPrefs.HasKey("FirstLaunch"))
        {
            mapButton.interactable = false;
        }
        else
        {
            mapButton.interactable = true;
        }

        if (!SettingsManager.Instance.isSoundTurnedOn)
        {
            TurnOffSound();
        }
        else
        {
            TurnOnSound();
        }

        if (!SettingsManager.Instance.isVibrationTurnedOn)
        {
            TurnOffVibration();
        }
        else
        {
            TurnOnVibration();
        }
    }

    public void OpenMap()
    {
        // An open fortune wheel is closed through its own BackToPlaying before the run is stopped.
        if (GameManager.Instance.fortuneWheel.activeSelf)
        {
            GameManager.Instance.fortuneWheel.GetComponent<FortuneWheel>().BackToPlaying();
        }

        GameManager.Instance.StopGameProcess();
        GameManager.Instance.player.ResetPlayerData();
        GameManager.Instance.map.ShowMap();
        Hide();
    }

    public void BackToPlaying()
    {
        Hide();
    }
    
    public void OpenShop()
    {
        Debug.Log("Open Shop");
    }

    /// <summary>
    /// Branches on the stored "sound" string; if it holds neither "on" nor "off", neither branch
    /// runs and UpdateUI only re-applies SettingsManager's flag.
    /// </summary>
    public void SoundTrigger()
    {
        if (PlayerPrefs.GetString("sound") == "on")
        {
            TurnOffSound();
        }
        else if (PlayerPrefs.GetString("sound") == "off")
        {
            TurnOnSound();
        }

        UpdateUI();
    }
    
    public void TurnOnSound()
    {
        SettingsManager.Instance.TurnOnSound();

        soundOffSign.SetActive(false);
    }

    public void TurnOffSound()
    {
        SettingsManager.Instance.TurnOffSound();

        soundOffSign.SetActive(true);
    }

    public void VibrateTrigger()
    {
        if (SettingsManager.Instance.isVibrationTurnedOn)
        {
            TurnOffVibration();
        }
        else
        {
            TurnOnVibration();
            // A short vibration confirms that vibration is on.
            SettingsManager.Instance.PlayPeekVibration();
        }

        UpdateUI();
    }

    public void TurnOnVibration()
    {
        SettingsManager.Instance.TurnOnVibration();
        vibrationOffSign.SetActive(false);
    }

    public void TurnOffVibration()
    {
        SettingsManager.Instance.TurnOffVibration();
        vibrationOffSign.SetActive(true);
    }
}
