/*
 * Walks the map cat along an ordered list of waypoints, one index at a time, toward a target
 * index, and switches its Spine skin by region as it goes. MoveToNextLevelButton records the
 * target, the level and whether to open it, and takes the first step. Update then moves toward the
 * current waypoint and, once within 0.3 units, advances or steps back an index until it reaches
 * the target. On arrival the map scroll is set to the cat's position and, if requested, the level
 * starts and the cat jumps to the completion waypoint.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Linq;

public class MapCat : MonoBehaviour
{
    #region singelton
    private static MapCat _instance;
    public static MapCat Instance
    {
        get
        {
            if (_instance== null)
            {
                _instance = new MapCat();
            }
            return _instance;
        }
    }
    #endregion singelton

    private void Awake()
    {
        _instance = this;
    }
    #region inspector

    [SerializeField]
    private MapCatState mapCatState;


    [Header("Setup from a scene")]
    [SerializeField]
    private SkeletonMecanim catSkeletonAnimation;
    [SerializeField]
    private List<Transform> wayPoints;

    [Header("Values for inspecting")]
    [SerializeField]
    private int currentWayPointIndex;
    [SerializeField]
    private int _targetWayPointIndex;
    [SerializeField]
    private int _onCompleteLevelPosition;
    [SerializeField]
    private Transform target;
    private int _level;
    private bool _openOnComeToTarget;
    public RectTransform rt;
    [Header("Parameters. Specified through the inspector")]
    [SerializeField]
    private float movingSpeed=10f;
    #endregion inspector
    public enum MapCatState { Idle, Moving };



    /// <summary>
    /// Places the cat on a waypoint with no movement, applies the region skin, and scrolls the map
    /// to the cat.
    /// </summary>
    public void SetPositionOnStart(int wayPointIndex) 
    {
        transform.position = wayPoints[wayPointIndex].position;
        currentWayPointIndex = wayPointIndex;
        CheckCountry();
        var scrollPosition = GameManager.Instance.map.GetItemPositionForScrollRest(GetComponent<RectTransform>());
        GameManager.Instance.map.SetScrollPosition(scrollPosition);
    }

    public void MoveToNextLevelButton(int levelPointIndex, int onCompleteLevelPosition, int level, bool openOnComeToTarget) 
    {
        _targetWayPointIndex = levelPointIndex;
        _openOnComeToTarget = openOnComeToTarget;
        _onCompleteLevelPosition = onCompleteLevelPosition;
        _level = level;
        // The first step happens here. If the cat is already on the target index, arrival is
        // handled at once: with current 5, target 5 and opening requested, the level starts
        // immediately.
        if (levelPointIndex > currentWayPointIndex)
        {
            currentWayPointIndex++;
        }
        else if (levelPointIndex < currentWayPointIndex)
        {
            currentWayPointIndex--;
        }
        else
        {
            Debug.Log("OnTarget");
            OnComeToTarget();
            return;
        }
        target = wayPoints[currentWayPointIndex];
        mapCatState = MapCatState.Moving;
    }
    private void Update()
    {
        if (mapCatState == MapCatState.Moving)
        {
            Vector3 dir = target.position - transform.position;
            transform.Translate(dir.normalized * movingSpeed * Time.deltaTime, Space.World);
            // Within 0.3 units, the cat heads forward when the target index is at or past the
            // current one, and backward otherwise. When they are equal, the forward branch runs
            // and handles arrival.
            if (Vector3.Distance(transform.position, target.position) <= 0.3f && _targetWayPointIndex >= currentWayPointIndex)
            {
                GetNextWaypoint();
            }
            else if (Vector3.Distance(transform.position, target.position) <= 0.3f && _targetWayPointIndex <= currentWayPointIndex) 
            {
                GetToPreviousPoint();
            }
        }
    }

    void GetNextWaypoint()
    {
        // With target 7 and current 5, reaching waypoint 5 moves on to 6, reaching 6 moves on to
        // 7, and reaching 7 counts as arrival.
        if (currentWayPointIndex >= _targetWayPointIndex)
        {
            OnComeToTarget();
        }
        else 
        { 
        currentWayPointIndex++;
        target = wayPoints[currentWayPointIndex];
        }
        CheckCountry();

    }

    void GetToPreviousPoint()
    {
        if (currentWayPointIndex <= _targetWayPointIndex)
        {
            OnComeToTarget();
        }
        else 
        {
            currentWayPointIndex--;
            target = wayPoints[currentWayPointIndex];
        }
        CheckCountry();
    }

    private void OnComeToTarget() 
    {
        // Idle stops Update from moving the cat.
        mapCatState = MapCatState.Idle;

        var scrollPosition = GameManager.Instance.map.GetItemPositionForScrollRest(GetComponent<RectTransform>());
        GameManager.Instance.map.SetScrollPosition(scrollPosition);
        if (_openOnComeToTarget) 
        {
            GameManager.Instance.map.StartLevel(_level);
            // After the level starts, the cat is placed on the completion waypoint and its index
            // is set to match, so later moves count from there.
            transform.position = wayPoints[_onCompleteLevelPosition].transform.position;
            currentWayPointIndex = _onCompleteLevelPosition;
        }
    }

    private void CheckCountry()
    {
        // Indices below 15 use the USA skin, and indices of 15 and above use the Japan skin.
        if (currentWayPointIndex < 15)
        {
            SetSkin(GameManager.Countries.USA);
        }
        if (currentWayPointIndex>=15) 
        {
            SetSkin(GameManager.Countries.Japan);
        }
    }

    /// <summary>
    /// Maps a country to a Spine skin name. Any other country leaves the skin unchanged.
    /// </summary>
    public void SetSkin(GameManager.Countries country) 
    {
        if(country == GameManager.Countries.Normal)
            this.catSkeletonAnimation.skeleton.SetSkin("Normal");
        if (country== GameManager.Countries.Japan)
            this.catSkeletonAnimation.skeleton.SetSkin("Sumo");
        if (country == GameManager.Countries.USA)
            this.catSkeletonAnimation.skeleton.SetSkin("bib");
    }
}
