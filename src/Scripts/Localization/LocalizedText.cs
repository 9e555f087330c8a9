/*
 * Binds a UI Text on the same object to a localization key and rewrites it whenever
 * LocalizationManager changes language.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class LocalizedText : MonoBehaviour
{
    public string key;

    public Action onLoadedLocalization;

    void Start()
    {
        Text text = GetComponent<Text>();
        text.text = LocalizationManager.instance.GetLocalizedValue(key);

        LocalizationManager.instance.onChangingLanguage += SetTextValues;

        if(onLoadedLocalization != null)
        {
            onLoadedLocalization();
        }
    }

    /// <summary>
    /// Unsubscribes so the manager's event no longer calls into this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        LocalizationManager.instance.onChangingLanguage -= SetTextValues;
    }

    private void SetTextValues()
    {
        Text text = GetComponent<Text>();
        text.text = LocalizationManager.instance.GetLocalizedValue(key);
       
    }
}
