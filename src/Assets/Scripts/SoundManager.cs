/*
 * Plays audio only while SettingsManager reports sound as on; Awake makes the scene component the
 * instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    [SerializeField] private AudioSource lockChainSource;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SoundManager();
            }

            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
    
    /// <summary>
    /// Reading SettingsManager.Instance creates a SettingsManager when none exists yet.
    /// </summary>
    public void PlaySound(AudioSource source)
    {
        if(SettingsManager.Instance.isSoundTurnedOn)
        {
            source.Play();
        }
    }
    /// <summary>
    /// Uses the AudioSource assigned in the inspector.
    /// </summary>
    public void PlayLockChainSound()
    {
        if (SettingsManager.Instance.isSoundTurnedOn)
        {
            lockChainSource.Play();
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
