/*
 * Keeps one persistent localization table. LoadLocalizedText reads a JSON file from Resources into
 * a dictionary, remembers the chosen file in PlayerPrefs and fires onChangingLanguage so that
 * listeners such as LocalizedText refresh. GetLocalizedValue answers lookups from that table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    private Dictionary<string, string> localizedText;

    private bool isReady;
    private string missingTextString = "Localized text not found";

    public Action onChangingLanguage;

    /// <summary>
    /// Keeps the first instance; any later instance destroys its own object.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;            
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
       
    }


    public void LoadLocalizedText(string fileName)
    {
        // A new dictionary on each call drops the previous language's entries.
        localizedText = new Dictionary<string, string>();

       
            TextAsset textAsset = Resources.Load("Files/" + fileName) as TextAsset;
        if (textAsset != null)
        {
            string dataAsJson = textAsset.text;

            PlayerPrefs.SetString("language", fileName);
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

            for (int i = 0; i < loadedData.items.Length; i++)
            {
                // Dictionary.Add throws on a repeated key, which stops the load before isReady is
                // set and the event is raised.
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }
        }
        else
           Debug.LogError("Cannot find file!");


        // Set even when the file is missing; the table is then empty and every lookup returns
        // missingTextString.
        isReady = true;

        if(onChangingLanguage != null)
        {
            onChangingLanguage();
        }
    }


    /// <summary>
    /// Needs a prior LoadLocalizedText call, since localizedText stays null until then.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string result = missingTextString;

        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
