using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WeaponDataStorage;

public class WeaponsTypeBlock : MonoBehaviour
{
    public Text titleText;
    public List<WeaponShopElement> shopElements;
    public WeaponsType type;
    public float positionOnContent;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetWeaponType(WeaponsType t)
    {
        type = t;
        // The title is the enum name in upper case; LamberJack shows as LAMBERJACK.
        titleText.text = type.ToString().ToUpper();
    }
}
