/*
 * Runs the level map screen as a singleton. ShowMap opens the panel, scrolls it so the map cat
 * sits at the mask's center, loads unlocked levels from PlayerPrefs JSON, fires onShowingMap and
 * plays any pending unlock animation. HideMap saves the list under the same key, and both
 * StartLevel and BackToHomeScreen go through it. A rewarded ad watched to the end adds 10 gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Wrapper object for the list, since JsonUtility serializes objects, not bare lists.
/// </summary>
[Serializable]
public class UnlockedLevels
{
    [SerializeField]
    public List<int> unlockedLevels = new List<int>();
}
public class MapController : MonoBehaviour
{
    private static MapController _instance;
    public GameObject mapPanel;
    [SerializeField]
    private RectTransform contentTransform;
    public GameObject catImage;

    public Action onShowingMap;
    public Action playUnlockAnimation;
    public int lastOpenedLevel;
    public int[] levelsForUnlocking;
    public List<int> unlockedLevels;


    public static MapController Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        // The last Awake to run wins, and Instance is null before any Awake runs.
        _instance = this;
    }

    public ScrollRect _chatScrollRect;
    public RectTransform _chatScrollRectTransform;
    public RectTransform _chatScrollRectMaskTransform;

    public void SetScrollPosition(float value)
    {
        Debug.Log(value);
        _chatScrollRect.horizontalNormalizedPosition = value;        
    }

    /// <summary>
    /// Returns the normalized horizontal scroll position that moves the item's center onto the
    /// mask's center, or -1 when item is null.
    /// </summary>
    public float GetItemPositionForScrollRest(RectTransform item)
    {
        if(item == null) { return -1; }
        // Item is here
        var itemCenterPositionInScroll = GetWorldPointInWidget(_chatScrollRectTransform, GetWidgetWorldPoint(item));
        // But must be here
        var targetPositionInScroll = GetWorldPointInWidget(_chatScrollRectTransform, GetWidgetWorldPoint(_chatScrollRectMaskTransform));
        // So it has to move this distance
        var difference = targetPositionInScroll - itemCenterPositionInScroll;
        // Only horizontal movement counts. When horizontal scrolling is off, x is zeroed too, so
        // the current x position comes back, clamped.
        difference.y = 0f;
        difference.z = 0f;

        if(!_chatScrollRect.horizontal)
        {
            difference.x = 0f;
        }
        // Content position doesn't match actual scroll range
        // So remap it from one space to another
        var normalizedDifference = new Vector2
        (
            difference.x / (_chatScrollRect.content.rect.size.x - _chatScrollRectTransform.rect.size.x),
            difference.y / (_chatScrollRect.content.rect.size.y - _chatScrollRectTransform.rect.size.y)
        );

        // Example: content 2000 wide, viewport 1000, item 300 to the right of the mask center.
        // difference.x is -300, normalized to -0.3, so the position rises by 0.3.
        var newNormalizedPosition = _chatScrollRect.normalizedPosition - normalizedDifference;
        // Clamped and Elastic modes keep the result within 0..1.
        if (_chatScrollRect.movementType != ScrollRect.MovementType.Unrestricted)
        {
            newNormalizedPosition.x = Mathf.Clamp01(newNormalizedPosition.x);
        }
        return newNormalizedPosition.x;
    }

    /// <summary>
    /// Returns the world position of the rect's center. With pivot x 0 and width 200, the offset is
    /// +100, moving the point from the left edge to the center.
    /// </summary>
    private Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        // Pivot position + item size has to be included
        var pivotOffset = new Vector3(
            (0.5f - target.pivot.x) * target.rect.size.x,
            (0.5f - target.pivot.y) * target.rect.size.y,
            0f);
        var localPosition = target.localPosition + pivotOffset;
        // localPosition is in the parent's space, so the parent converts it; target must have a
        // parent.
        return target.parent.TransformPoint(localPosition);
    }

    private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }

    public void LoadUnlockedLevelsData()
    {
        if (PlayerPrefs.HasKey("UnlockedLevels"))
        {
            UnlockedLevels data = JsonUtility.FromJson<UnlockedLevels>(PlayerPrefs.GetString("UnlockedLevels"));
            unlockedLevels = data.unlockedLevels;
        }
        else // инициализация, в первый раз есть только 1 уровень
        {
            unlockedLevels = new List<int>();
            unlockedLevels.Add(1);
        }
    }
    public void SaveUnlockedLevelsData()
    {
        UnlockedLevels data = new UnlockedLevels();
        data.unlockedLevels = unlockedLevels;
        string json = JsonUtility.ToJson(data);
        PlayerPrefs.SetString("UnlockedLevels", json);
    }
    public void ShowMap()
    {
        lastOpenedLevel = 1;
        mapPanel.SetActive(true);
        SetScrollPosition(GetItemPositionForScrollRest(MapCat.Instance.rt));
        LoadUnlockedLevelsData();
        // Invoked without a null check, so something must subscribe before the map is shown.
        onShowingMap();

        levelsForUnlocking = new int[0];
        UpdateUI();
        if (playUnlockAnimation != null)
        {
            playUnlockAnimation();
            // Cleared after one run, so an assigned animation plays on the next showing only.
            playUnlockAnimation = null;
        }
    }

    public void HideMap()
    {
        SaveUnlockedLevelsData();
        GameManager.Instance.map.gameObject.SetActive(false);
    }

    public void BackToHomeScreen()
    {
        ScreenManager.Instance.homeScreen.Show();
        HideMap();
    }

    private void UpdateUI()
    {

    }


    public void StartLevel(int level)
    {
        GameManager.Instance.StartLevel(level);
        HideMap();
    }

    public void ShowRewardedAd()
    {
        // Does nothing when no rewarded video is ready.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Only a finished ad grants 10 gold; skipped and failed results just log.
                GamePlayManager.Instance.player.gold += 10;
                PlayerPrefs.SetInt("gold", GameManager.Instance.player.gold);
                UpdateUI();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
