/*
 * Binds one shop cell to a WeaponData. It shows the icon, hides the lock when the weapon id is in
 * the weapons screen's earned list, and marks itself active when it holds the shooter's current
 * weapon. Clicking an unlocked cell selects that weapon, and BuyWeapon spends gold, records and
 * saves the id, then selects it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WeaponDataStorage;

public class WeaponShopElement : MonoBehaviour
{
    public WeaponDataStorage.WeaponData weaponData;
    public int weaponID;
    public Sprite weaponIcon;
    public Image itemImage;
    public Image lockImage;
    public int price;
    public bool isSelectedElement = false;

    public void SetWeaponDataItem(WeaponData wd)
    {
        weaponData = wd;
        UpdateUIElementes();
    }


    public void UpdateUIElementes()
    {
        weaponIcon = weaponData.weaponShopImage;
        itemImage.sprite = weaponData.weaponShopImage;
        weaponID = weaponData.weaponId;
        price = weaponData.priceInShop;
        // A found id also marks the WeaponData itself unlocked.
        if (ScreenManager.Instance.weaponsScreen.earnedWeapons.earnedWeaponsID.IndexOf(weaponID) != -1) // проверка на наличие ID в списке выигранных / купленных оружий
        {
            weaponData.isUnlocked = true;
        }
        if (weaponData.isUnlocked)
        {
            // The lock is only ever hidden here, never shown again.
            lockImage.gameObject.SetActive(false);
        }

        if (Shooter.Instance.activeWeaponID == weaponID)
        {
            ScreenManager.Instance.weaponsScreen.SetActiveShopElement(this);
        }
    }

    public void ClickOnElement()
    {
        ScreenManager.Instance.weaponsScreen.SetActiveShopElement(this);
        if (this.weaponData.isUnlocked)
        {
            Shooter.Instance.SelectWeaponData(weaponData);
            ScreenManager.Instance.weaponsScreen.UpdateUI();
        }
        else
        {
            // Locked Fortune weapons return early, matched by enum name.
            if (weaponData.weaponType.ToString() == "Fortune")
            {
                return;
            }
        }
    }

    public void BuyWeapon()
    {
        // Exact gold is enough: 100 gold buys an item priced 100, leaving 0.
        if (GamePlayManager.Instance.player.gold >= weaponData.priceInShop)
        {
            GamePlayManager.Instance.player.gold -= weaponData.priceInShop;
            ScreenManager.Instance.weaponsScreen.earnedWeapons.earnedWeaponsID.Add(weaponID);
            lockImage.gameObject.SetActive(false);
            // Saves after the id is added, so the new purchase is stored.
            ScreenManager.Instance.weaponsScreen.SaveEarnedWeaponsData();
            weaponData.isUnlocked = true;
            ScreenManager.Instance.weaponsScreen.SetActiveShopElement(this);
            Shooter.Instance.SelectWeaponData(weaponData);
            ScreenManager.Instance.weaponsScreen.UpdateUI();
        }
        else
        {
            Debug.Log("Not Enough of Gold!");
        }
    }
}
