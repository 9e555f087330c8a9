/*
 * Spawns a thrown weapon wherever the player presses on this UI element. Each spawned object is
 * kept so DeleteAllWeapons can remove them when a game stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Thrower : MonoBehaviour, IPointerDownHandler
{

    private static Thrower instance;

    public GameObject weaponPrefab;
    public List<GameObject> weapons = new List<GameObject>();
    public Vector2 shootDirection;
    public bool thwowUp;

    public static Thrower Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Thrower();

            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void Shoot(Vector3 pos)
    {
       
            // Spawns at the pressed world point shifted by (5, -1) and aims the AxeWaepon on the
            // first child back at that point.
            GameObject weap =  Instantiate(weaponPrefab, Camera.main.ScreenToWorldPoint(pos) + new Vector3(5,-1,0), Quaternion.identity);
            
            weap.transform.GetChild(0).GetComponent<AxeWaepon>().Shootin(Camera.main.ScreenToWorldPoint(pos));
       
        weapons.Add(weap );
    }
    public void DeleteAllWeapons()
    {
        if (weapons != null)
        {
            for (int i = 0; i < weapons.Count; i++)
            {
                // Destroyed entries stay in the list; Unity reports them as null, so later calls
                // skip them.
                if(weapons[i] != null)
                {
                    Destroy(weapons[i]);
                }
              
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // z = 10 is the distance from the camera that ScreenToWorldPoint uses.
        Shoot(new Vector3(eventData.position.x, eventData.position.y, 10));
    }
}
