/*
 * First screen shown. Awake registers it as the shared instance and loads the saved language,
 * storing "eng" if none exists. Half a second after Start it runs the connection check.
 * CheckInternetConnection always takes the available path: it authenticates by device id, shows
 * the cat and the home screen, and hides itself. OnInternetInaccessible instead shows the offline
 * popup and schedules another check after timeBetweenChecking seconds, which
 * ContinueWithoutInternet cancels before going home. The loader spins every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreloadingScreen : BaseScreen
{
    private static PreloadingScreen instance;

    public static PreloadingScreen Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PreloadingScreen();
            }
            return instance;
        }
    }

    public Image loader;

    public GameObject noInternetPopup;
    public GameObject continueButton;

    public GameObject cat;

    public float loaderRotationSpeed;
    public float timeBetweenChecking;

    public string localizationLanguage;

    private Coroutine checkInternet;

    public bool isInternetAvailable;

    void Awake()
    {
        // Set in Awake so Instance refers to the scene object before any Start runs.
        instance = this;

        LoadLocalization();
    }

    void Start()
    {
        StartCoroutine(StartDelay());
    }

    IEnumerator StartDelay()
    {
        // Delay before the first check; the loader keeps spinning meanwhile.
        yield return new WaitForSeconds(0.5f);
        CheckInternetConnection();
    }

    private void LoadLocalization()
    {
        if (!PlayerPrefs.HasKey("language"))
        {
            PlayerPrefs.SetString("language", "eng");

            localizationLanguage = "eng";
        }
        else
        {
            localizationLanguage = PlayerPrefs.GetString("language");
        }

        LocalizationManager.instance.LoadLocalizedText(localizationLanguage);
    }

    void Update()
    {
        // Rotation about z is scaled by deltaTime, so loaderRotationSpeed is in degrees per second
        // regardless of frame rate.
        loader.transform.Rotate(0, 0, loaderRotationSpeed * Time.deltaTime);
    }

    private void CheckInternetConnection()
    {
        OnInternetAvailable();
    }

    void OnInternetAvailable()
    {
        isInternetAvailable = true;

        Debug.Log("Internet connection available!");

        GameSparkesManager.Instance.AuthenticationByDeviceId();

        noInternetPopup.SetActive(false);
        cat.SetActive(true);

        ScreenManager.Instance.homeScreen.Show();

        Hide();
    }

    void OnInternetInaccessible()
    {
        Debug.Log("Error. Check internet connection!");

        isInternetAvailable = false;
        
        checkInternet = StartCoroutine(CheckInternetConnectionCo());

        noInternetPopup.SetActive(true);
        continueButton.SetActive(true);
    }

    IEnumerator CheckInternetConnectionCo()
    {
        yield return new WaitForSeconds(timeBetweenChecking);
        CheckInternetConnection();
    }

    public void ContinueWithoutInternet()
    {
        StopCoroutine(checkInternet);

        noInternetPopup.SetActive(false);
        continueButton.SetActive(false);

        Hide();
        cat.SetActive(true);

        ScreenManager.Instance.homeScreen.Show();
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
