/*
 * Owns the single weapon waiting at the launch point. Start restores the chosen weapon id from
 * PlayerPrefs, and SelectWeaponData and SelectWeapon map that id to data and a prefab from
 * allWeapons. CreateNewWeapon spawns a weapon only when none is waiting, and Shoot launches it
 * with a physics impulse.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    private static Shooter instance;

    [Header("Setup from the Scene")]
    public AudioSource weponShootingSoundSource;
    public GameObject weaponsShadow;
    

    [Header("Setup from the Assets")]
    public   GameObject weaponPrefab;
   
  

    [Header("Parameters")]
    public Vector2 shootDirection;
    public float accelerationOfShooting;
    public float accelerationOfRotation;


    [Header("FOR VALUES INSPECTING")]
    public WeaponDataStorage.WeaponData activeWeaponData;
    public List<WeaponDataStorage.WeaponData> allWeapons;
    public GameObject weapon;
    public int activeWeaponID;
    public enum WeaponState { idle, fly, entering, inBoss}

    /// <summary>
    /// Removes the waiting weapon whenever this component is disabled.
    /// </summary>
    private void OnDisable()
    {
        
        DeleteWeapon();
    }
    public static Shooter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Shooter();
                
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void SelectWeaponData(WeaponDataStorage.WeaponData wd)
    {
        activeWeaponData = wd;
        activeWeaponID = activeWeaponData.weaponId;
        // Persists the id so Start picks the same weapon in the next session.
        PlayerPrefs.SetInt("activeWeapon", activeWeaponID);

        SelectWeapon();
    }
    public void SelectWeapon()
    {
        // Linear search by id; when nothing matches, activeWeaponData and weaponPrefab keep their
        // previous values.
        for (int i = 0; i < allWeapons.Count; i++)
        {
            if (allWeapons[i].weaponId == activeWeaponID)
            {
                activeWeaponData = allWeapons[i];
                weaponPrefab = allWeapons[i].weaponPrefab;

                break;
            }
        }
    }
    void Start()
    {
        if (!PlayerPrefs.HasKey("activeWeapon"))
        {
            // The first run defaults to weapon id 1.
            activeWeaponID = 1;
            PlayerPrefs.SetInt("activeWeapon", activeWeaponID);
        }
        else
        {
            activeWeaponID = PlayerPrefs.GetInt("activeWeapon");
        }
    }
    public void Shoot()
    {
        weaponsShadow.SetActive(false);

        // A weapon that is already flying is not pushed again, so repeated calls do nothing until
        // a new weapon exists.
        if (weapon != null)
        {
            if (!weapon.GetComponent<Weapon>().isFired)
            {
                weapon.GetComponent<Weapon>().state = WeaponState.fly;
                // The animator is turned off so the rigidbody, not the idle animation, moves the
                // weapon.
                weapon.GetComponent<Weapon>().weaponAnimator.enabled = false;
               weapon.GetComponent<Rigidbody2D>().AddForce(shootDirection.normalized * accelerationOfShooting, ForceMode2D.Impulse);
                
                weapon.GetComponent<Weapon>().desiredRotation *= accelerationOfRotation;
            

                weapon.GetComponent<Weapon>().isFired = true;

                if (SettingsManager.Instance.isSoundTurnedOn)
                {
                    weponShootingSoundSource.Play();
                }
            }
        }
        else
        {
            // With no weapon, one is created and the recursive call then fires it, since weapon is
            // no longer null.
            CreateNewWeapon();
            Shoot();
        }
    }
    public void CreateNewWeapon()
    {
        weaponsShadow.SetActive(true);

        // An unfired weapon is kept, so repeated calls never stack two waiting weapons.
        if (weapon != null)
        {
            if (weapon.GetComponent<Weapon>().isFired)
            {
                weapon = Instantiate(weaponPrefab, transform.position, transform.rotation);
            }
            else
            {

            }
        }
        else
        {
            weapon = Instantiate(weaponPrefab, transform.position, transform.rotation);
        }
    }
    public void DeleteWeapon()
    {
        if (weapon != null)
        {
            Destroy(weapon);
        }

    }

}
