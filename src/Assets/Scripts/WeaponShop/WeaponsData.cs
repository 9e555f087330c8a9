/*
 * Weapon catalogue edited in the inspector. Each WeaponData entry describes one shop weapon by id,
 * price, unlock flag, shop sprite, prefab, type and rotation, and WeaponsData keeps four separate
 * lists of these entries behind read-only getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WeaponDataStorage
{
    [Serializable]
    public class WeaponData
    {
        [SerializeField]
        private string name;
        public bool isUnlocked;
        public int weaponId;
        public int priceInShop;
        public Sprite weaponShopImage;
        public GameObject weaponPrefab;
        public WeaponsType weaponType;
        public RotationType rotationType;
    }

    /// <summary>
    /// The default asset name is the same name the weapons screen passes to Resources.Load, so the
    /// asset is found when it sits in a Resources folder.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponsData", menuName = "Weapons Data")]
    public class WeaponsData : ScriptableObject
    {
        [SerializeField]
        private List<WeaponData> _kitchenWeaponData;
        [SerializeField]
        private List<WeaponData> _ninjaWeaponData;
        [SerializeField]
        private List<WeaponData> _lamberjackWeaponData;
        [SerializeField]
        private List<WeaponData> _fortuneWeaponData;


        public List<WeaponData> kitcheWeaponData { get { return _kitchenWeaponData; } }
        public List<WeaponData> ninjaWeaponData { get { return _ninjaWeaponData; } }
        public List<WeaponData> lamberjackWeaponData { get { return _lamberjackWeaponData; } }
        public List<WeaponData> fortuneWeaponData { get { return _fortuneWeaponData; } }
    }
}
