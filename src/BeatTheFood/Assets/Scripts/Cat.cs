/*
 * Keeps one Cat reachable through Instance, which Awake points at the scene's component, and
 * dresses its Spine skeleton for a country: Normal, Japan and USA pick the skins Normal, Sumo and
 * bib, and any other country leaves the current skin.
 */
using UnityEngine;
using Spine.Unity;

public class Cat : MonoBehaviour
{
    #region singelton
    private static Cat _instance;
    public static Cat Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Cat();
            }
            return _instance;
        }
    }
    #endregion singelton

    [SerializeField]
    private SkeletonMecanim catSkeletonAnimation;
    public AudioSource chawingSource;

    private void Awake()
    {
        _instance = this;
    }

    public void SetSkin(GameManager.Countries country)
    {
        if (country == GameManager.Countries.Normal)
            this.catSkeletonAnimation.skeleton.SetSkin("Normal");
        if (country == GameManager.Countries.Japan)
            this.catSkeletonAnimation.skeleton.SetSkin("Sumo");
        if (country == GameManager.Countries.USA)
            this.catSkeletonAnimation.skeleton.SetSkin("bib");
    }
}
