/*
 * JSON-shaped key/value pairs that JsonUtility fills from a localization file.
 */
using UnityEngine;


[System.Serializable]
public class LocalizationData
{
    public LocalizationaItem[] items;
}

[System.Serializable]
public class LocalizationaItem
{
    public string key;
    public string value;
}
