/*
 * Holds the sound and vibration switches and gates every sound and vibration call on them. Each
 * switch is saved in PlayerPrefs as an "on" or "off" string. Start reads the saved strings; until
 * then the flags keep their inspector values. The Turn methods change the flag and the stored
 * string together, so the choice survives a restart.
 */
using UnityEngine;


public class SettingsManager : MonoBehaviour
{
    private static SettingsManager _instance;

    public bool isSoundTurnedOn;
    public bool isVibrationTurnedOn;

    public AudioSource buttonSound;
    public AudioSource bombExplosion;

    [SerializeField] private AudioSource bossDeath;
    /// <summary>
    /// With no instance, creates a "SoundManager" GameObject and adds this component. Unity runs
    /// Awake during AddComponent, which assigns _instance before the return. DontDestroyOnLoad
    /// keeps that object across scene loads.
    /// </summary>
    public static SettingsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("SoundManager");
                go.AddComponent<SettingsManager>();

                DontDestroyOnLoad(go);
            }

            return _instance;
        }
    }
    private void Awake()
    {
        _instance = this;
       
    }
    void Start()
    {

        // Only "off" disables a switch; a missing key reads as an empty string, so sound and
        // vibration default to on.
        if (PlayerPrefs.GetString("sound") == "off")
        {
            isSoundTurnedOn = false;
        }
        else
        {
            isSoundTurnedOn = true;
        }
        if (PlayerPrefs.GetString("vibration") == "off")
        {
            isVibrationTurnedOn = false;
        }
        else
        {
            isVibrationTurnedOn = true;
        }
    }

    public void PlayPeekVibration()
    {
        if (isVibrationTurnedOn)
        {
            VibrationMonobehaviour.PeekVibration();
        }
    }
    public void PlayPopVibration()
    {
        if (isVibrationTurnedOn)
        {
            VibrationMonobehaviour.PopVibration();
        }
    }
    public void PlayHandheldVibration()
    {
        if (isVibrationTurnedOn)
        {
            VibrationMonobehaviour.HandheldVibrate();
        }
    }
    public void TurnOnVibration()
    {
        isVibrationTurnedOn = true;
        PlayerPrefs.SetString("vibration", "on");
    }
    public void TurnOffVibration()
    {
        isVibrationTurnedOn = false;
        PlayerPrefs.SetString("vibration", "off");
    }
    public void TurnOffSound()
    {
        isSoundTurnedOn = false;
        PlayerPrefs.SetString("sound", "off");
    }
    public void TurnOnSound()
    {
        isSoundTurnedOn = true;
        PlayerPrefs.SetString("sound", "on");
    }

    public void PlayButtonSound()
    {
        if (isSoundTurnedOn)
        {
            buttonSound.Play();
        }
    }
    public void PlayBombExplosion()
    {
        if (isSoundTurnedOn)
        {
            bombExplosion.Play();
        }
        // Vibration is checked separately, so the explosion still vibrates while sound is off.
        PlayHandheldVibration();
    }

    public void PlayBossDefeatedSound()
    {
        if (isSoundTurnedOn)
        {
            bossDeath.Play();
        }
    }
}
