/*
 * Map button for one level. On wake it subscribes to the map's showing event. When the map shows,
 * a level pending unlock registers for the unlock animation, an unlocked level hides its lock
 * chain and accepts clicks, and a locked level ignores clicks. A press sets the cat's skin for
 * this button's country and sends the map cat to this button's waypoint, opening the level on
 * arrival. The unlock sequence plays the chain animation and sound, moves the cat without opening
 * the level, empties the pending list, and one second later enables clicks and starts pulsing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapButton : MonoBehaviour
{
    [Tooltip("Level which starts when pressed")]
    public int level;

    [SerializeField]
    private Animator buttonAnimator;
    [SerializeField]
    private GameObject lockChain;
    [SerializeField]
    private int wayPoint;
    [SerializeField]
    private int startPointOnComplete;
    [SerializeField]
    private GameManager.Countries country;


    public List<Transform> wayPointToThisButton ;
    private float pauseTime = 1f;

    private void Awake()
    {
        // If inspector references are missing, the button uses its own Animator and its first
        // child as the lock chain.
        if (buttonAnimator == null)
        buttonAnimator = GetComponent<Animator>();

        if (lockChain == null)
            lockChain = transform.GetChild(0).gameObject;
        GameManager.Instance.map.onShowingMap += CheckLevelsLocking;
    }

    private void Start()
    {
        CheckLevelForLastOpened();
    }

    public void CheckLevelsLocking() 
    {
        if (!GameManager.Instance.map.levelsForUnlocking.Contains(level))
        {
            if (GameManager.Instance.map.unlockedLevels.Contains(level))
            {
                lockChain.GetComponent<Image>().gameObject.SetActive(false);
                GetComponent<Image>().raycastTarget = true;

            }
            else
            {
                lockChain.GetComponent<Image>().raycastTarget = false;
                GetComponent<Image>().raycastTarget = false;
            }
        }
        else 
        {
            GameManager.Instance.map.playUnlockAnimation += PlayUnlockAnimation ;
        }        
    }

    public void OnButtonPressed() 
    {
        Cat.Instance.SetSkin(country: country);
        MapCat.Instance.MoveToNextLevelButton(levelPointIndex: wayPoint,onCompleteLevelPosition:startPointOnComplete,level:level ,openOnComeToTarget: true);
        // Pressing a pulsing button stops the pulse and sets its scale to 2.
        if (buttonAnimator.GetCurrentAnimatorStateInfo(0).IsName("MapButtonPulsing"))
        {
            buttonAnimator.Play("Idle");
            transform.localScale = new Vector3(2, 2, 2);
        }

    }

    
    private void PlayUnlockAnimation() 
    {
        StartCoroutine(UnlockAnimation());
    }

    private IEnumerator UnlockAnimation()
    {
        yield return new WaitForSeconds(1f);
        lockChain.GetComponent<Animator>().Play("LockChainAnimation");
        SoundManager.Instance.PlayLockChainSound();
        MapCat.Instance.MoveToNextLevelButton(levelPointIndex: wayPoint, onCompleteLevelPosition: startPointOnComplete, level: level, openOnComeToTarget:false);
        Debug.Log("Level " + (level-1) + " unlocked!");
        // Emptying the pending list means later map showings handle this level through the locked
        // or unlocked branch.
        GameManager.Instance.map.levelsForUnlocking = new int[0];
        yield return new WaitForSeconds(1f);
        GetComponent<Image>().raycastTarget = true;
        buttonAnimator.Play("MapButtonPulsing");

    }
    private void CheckLevelForLastOpened()
    {
        // Each button whose unlocked level is above lastOpenedLevel raises it and moves the cat.
        // In whatever order the buttons start, the last one to do this is the highest unlocked
        // level, so the cat ends on its waypoint.
        if (GameManager.Instance.map.unlockedLevels.Contains(level))
          if (level > GameManager.Instance.map.lastOpenedLevel)
            {
                GameManager.Instance.map.lastOpenedLevel = level;
                MapCat.Instance.SetPositionOnStart(wayPointIndex: wayPoint);
            }
    }

}
