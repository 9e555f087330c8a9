/*
 * Settings menu with a language dropdown, sound and vibration sliders with fill images, and two
 * buttons that only show the coming-soon popup. Start selects the dropdown entry matching the
 * saved "language" code, and OnChangeLanguage maps the chosen index back to a code and reloads
 * localization. Sound state is kept in both the "sound" PlayerPrefs string and
 * SettingsManager.isSoundTurnedOn, which the sound Turn methods set together. Vibration is handed
 * to SettingsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : BaseScreen
{
    public Dropdown languageDropdown;

    public Slider soundToggle;
    public Image soundFilledImage;

    public Slider vibrationToggle;
    public Image vibrationFilledImage;

    private void Start()
    {
        // This index-to-code order must match OnChangeLanguage and the dropdown options: 0 eng, 1
        // rus, 2 ukr, 3 japanese, 4 chinese. An unknown or missing code leaves the dropdown at its
        // inspector value.
        switch (PlayerPrefs.GetString("language"))
        {
            case "eng":
                languageDropdown.value = 0;
                break;
            case "rus":
                languageDropdown.value = 1;
                break;
            case "ukr":
                languageDropdown.value = 2;
                break;
            case "japanese":
                languageDropdown.value = 3;
                break; 
            case "chinese":
                languageDropdown.value = 4;
                break;
        }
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

    /// <summary>
    /// Re-applies the current flags through the Turn methods, which also rewrite "sound" to match
    /// the flag.
    /// </summary>
    public void UpdateUI()
    {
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

    public void AddFacebook()
    {
        SettingsManager.Instance.PlayButtonSound();
        ScreenManager.Instance.comingSoon.SetActive(true);
    }

    public void AddInstagram()
    {
        SettingsManager.Instance.PlayButtonSound();
        ScreenManager.Instance.comingSoon.SetActive(true);
    }

    /// <summary>
    /// A "sound" value other than "on" or "off" changes nothing, and unlike PauseScreen no UpdateUI
    /// follows.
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
    }
    
    public void TurnOnSound()
    {
        PlayerPrefs.SetString("sound", "on");

        SettingsManager.Instance.isSoundTurnedOn = true;

        // Slider and fill are set only to 0 or 1, so the control reads as a two-state switch.
        soundToggle.value = 1;
        soundFilledImage.fillAmount = 1;
    }

    public void TurnOffSound()
    {
        PlayerPrefs.SetString("sound", "off");

        SettingsManager.Instance.isSoundTurnedOn = false;

        soundToggle.value = 0;
        soundFilledImage.fillAmount = 0;
    }

    /// <summary>
    /// Branches on the stored "vibration" string; any other value leaves vibration unchanged.
    /// </summary>
    public void VibrateTrigger()
    {
        if (PlayerPrefs.GetString("vibration") == "on")
        {
            TurnOffVibration();
        }
        else if (PlayerPrefs.GetString("vibration") == "off")
        {
            TurnOnVibration();
            SettingsManager.Instance.PlayPeekVibration();
        }
    }

    public void TurnOnVibration()
    {
        SettingsManager.Instance.TurnOnVibration();

        vibrationToggle.value = 1;
        vibrationFilledImage.fillAmount = 1;
    }

    public void TurnOffVibration()
    {
        SettingsManager.Instance.TurnOffVibration();

        vibrationToggle.value = 0;
        vibrationFilledImage.fillAmount = 0;
    }

    /// <summary>
    /// Value is a single index, so at most one of the independent checks matches; value 2 loads
    /// "ukr". Nothing here writes the "language" key.
    /// </summary>
    public void OnChangeLanguage()
    {
        SettingsManager.Instance.PlayButtonSound();

        if (languageDropdown.value == 0)
        {
            LocalizationManager.instance.LoadLocalizedText("eng");
        }
        if (languageDropdown.value == 1)
        {
            LocalizationManager.instance.LoadLocalizedText("rus");
        }
        if (languageDropdown.value == 2)
        {
            LocalizationManager.instance.LoadLocalizedText("ukr");
        }
        if (languageDropdown.value == 3)
        {
            LocalizationManager.instance.LoadLocalizedText("japanese");
        }
        if (languageDropdown.value == 4)
        {
            LocalizationManager.instance.LoadLocalizedText("chinese");
        }
    }
}
