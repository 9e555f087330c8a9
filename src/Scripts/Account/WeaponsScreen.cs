/*
 * Weapon shop screen. On load it reads the weapon catalogue asset, builds the slider pages, joins
 * all four weapon lists into the shooter's weapon list, and restores the ids of the player's
 * earned weapons from PlayerPrefs as JSON. Picking a shop element enlarges that element and sets
 * the unlock button's price and whether it can be pressed. The earned ids are written back each
 * time the screen is hidden. A rewarded video that plays to the end grants 10 gold. EarnedWeapon
 * wraps the id list because JsonUtility needs an object at the top level.
 */
using GameSparks.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

public class WeaponsScreen : BaseScreen
{
    public ImageSlider weaponShopSlider;

    [SerializeField]
    private WeaponShopElement activeShopElement;
    public WeaponDataStorage.WeaponData activeWeaponData;

    public Image activeWeaponImage;
    public Text goldText;
    public EarnedWeapon earnedWeapons;
    public Button unlockButton;
    public Text priceTextOnButton;
    /// <summary>
    /// If the asset is missing, the method logs and stops, so nothing is built. The joined list is
    /// assigned to the shooter before SelectWeapon runs.
    /// </summary>
    public void LoadWeaponsData()
    {
        WeaponDataStorage.WeaponsData data = Resources.Load<WeaponDataStorage.WeaponsData>("WeaponsData");
        if (data == null)
        {
             Debug.LogError("Weapons data doesn't exist in selected path!");
             return;
        }
         LoadEarnedWeaponsData();
        GenerateWeaponsOnScreen(data);
        LoadAllWeapons(data);
        Shooter.Instance.SelectWeapon();
    }
    /// <summary>
    /// Adds the lists in a fixed order: kitchen, ninja, lamberjack, fortune. Lists of 4, 4, 0 and 2
    /// entries give 10 entries, with the fortune ones at indices 8 and 9. A new list replaces the
    /// shooter's earlier one.
    /// </summary>
    public void LoadAllWeapons(WeaponDataStorage.WeaponsData wd) 
    {
        List<WeaponDataStorage.WeaponData> tempWeaponsData = new List<WeaponDataStorage.WeaponData>();
        for (int i = 0; i < wd.kitcheWeaponData.Count; i++)
        {
            tempWeaponsData.Add(wd.kitcheWeaponData[i]);
        }
        for (int i = 0; i < wd.ninjaWeaponData.Count; i++)
        {
            tempWeaponsData.Add(wd.ninjaWeaponData[i]);
        }
        for (int i = 0; i < wd.lamberjackWeaponData.Count; i++)
        {
            tempWeaponsData.Add(wd.lamberjackWeaponData[i]);
        }
        for (int i = 0; i < wd.fortuneWeaponData.Count; i++)
        {
            tempWeaponsData.Add(wd.fortuneWeaponData[i]);
        }

        Shooter.Instance.allWeapons = tempWeaponsData;
    }

    public void LoadEarnedWeaponsData() 
    {
      if (PlayerPrefs.HasKey("earnedWeapons"))
      {
            // Only the id list is copied, so the earnedWeapons object set in the inspector stays
            // the same instance.
            EarnedWeapon loadIt = JsonUtility.FromJson<EarnedWeapon>(PlayerPrefs.GetString("earnedWeapons"));
            earnedWeapons.earnedWeaponsID = loadIt.earnedWeaponsID;
        }
      else 
      {
            // With no saved entry the player starts with one earned id, 1.
            earnedWeapons.earnedWeaponsID = new List<int>();
            earnedWeapons.earnedWeaponsID.Add(1);
      }
    }
    public void SaveEarnedWeaponsData() 
    {
        // The whole wrapper is serialised, so ids 1 and 3 are stored as {"earnedWeaponsID":[1,3]}.
        string saveWeapon = JsonUtility.ToJson(earnedWeapons);
        PlayerPrefs.SetString("earnedWeapons", saveWeapon);
    }

    public void GenerateWeaponsOnScreen(WeaponDataStorage.WeaponsData wd)
    {
        weaponShopSlider.GenerateWeapon();
        weaponShopSlider.FillBlocksWithWeapon(wd);
    }
    /// <summary>
    /// The previous selection goes back to normal scale before the new one is scaled by 1.3, so
    /// only one element looks selected.
    /// </summary>
    public void SetActiveShopElement(WeaponShopElement shopElement) 
    {
        if (activeShopElement != null)
        {
            activeShopElement.gameObject.transform.localScale = Vector3.one;
        }
        activeShopElement = shopElement;
        activeShopElement.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

        // For a locked weapon the button shows its price, and Fortune-type weapons cannot be
        // bought here. For an unlocked weapon this block leaves the button as it was.
        if (!activeShopElement.weaponData.isUnlocked)
        { 
            priceTextOnButton.text = activeShopElement.price.ToString();
            if (activeShopElement.weaponData.weaponType.ToString() == "Fortune")
              unlockButton.interactable = false; 
            else 
              unlockButton.interactable = true;
        }
        // An id already in the earned list disables the button whatever the checks above decided.
        // The list is read through the screen manager's weaponsScreen reference, not through this
        // instance's field.
        if (ScreenManager.Instance.weaponsScreen.earnedWeapons.earnedWeaponsID.IndexOf(activeShopElement.weaponID) != -1) 
            unlockButton.interactable = false;

    }
    public void BuyWeapon() 
    {   
       activeShopElement.BuyWeapon();
    }

    public override void Show() 
    {
        base.Show();
        UpdateUI();
    }
    /// <summary>
    /// Saving on hide means earned ids changed while the screen is open are stored when the player
    /// leaves it.
    /// </summary>
    public override void Hide() 
    {
        base.Hide();
        SaveEarnedWeaponsData();
    }
    public void UpdateUI()
    {
        SetActiveWeaponData();
        goldText .text = GamePlayManager.Instance.player.gold.ToString();
    }

    public void SetActiveWeaponData()
    {
        activeWeaponData = Shooter.Instance.activeWeaponData;
        activeWeaponImage.sprite = activeWeaponData.weaponShopImage;
    }

    public void ShowRewardedAd()
    {
        // Nothing happens if the rewardedVideo placement is not ready.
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
            // A completed view hides the continue screen, adds 10 gold, stores gold in PlayerPrefs
            // under "gold", and refreshes the label.
            case ShowResult.Finished:
                ScreenManager.Instance.continueScreen.Hide();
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

/// <summary>
/// Wrapper that lets the id list pass through JsonUtility.
/// </summary>
[Serializable]
public class EarnedWeapon 
{
    [SerializeField]
    public List<int> earnedWeaponsID = new List<int>();
}
