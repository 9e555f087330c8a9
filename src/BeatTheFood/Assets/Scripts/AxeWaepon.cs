/*
 * Runs one thrown axe from launch to result. Shootin starts a 0.3 s flight from a fixed start
 * point to the target. When the flight ends, the collider is switched on for 0.1 s, and food
 * pieces, bombs and the boss react to it through trigger callbacks. If the axe hit nothing in that
 * window, it costs a life, and the manager's progress and the UI are then refreshed. pieceCount is
 * raised from outside by FoodPiece, and the flight coroutine reads it once the window closes.
 */
using UnityEngine;
using System.Collections;

public class AxeWaepon : MonoBehaviour
{
    public int pieceCount;
    private GameObject wrapper;
    public bool hitBoss;
    private Coroutine shooting;
    private PolygonCollider2D collid;
    /// <summary>
    /// Fixed world point every flight starts from, whatever the axe's current position is.
    /// </summary>
    private Vector3 startPosition = new Vector3(2, -1, 0);

    private void Start()
    {
        wrapper = transform.parent.gameObject;
        collid = GetComponent<PolygonCollider2D>();
    }
    private void Update()
    {
        // The axe spins 8 degrees per frame until it sticks in the boss, so the spin is frame-rate
        // dependent.
        if (!hitBoss)
        {
            transform.Rotate(0, 0, 8f);
        }
    }
    public void Shootin(Vector3 pos)
    {
        shooting = StartCoroutine(Shooting(pos, 0.3f));
    }

    /// <summary>
    /// t runs from 0 toward 1 as elapsedTime / time, so position moves from startPosition to
    /// targetPos while scale shrinks from 3 to 1. With time 0.3 and elapsed 0.15, the axe is
    /// halfway there at scale 2. The loop exits before t reaches 1, so the last frame lands just
    /// short of the exact target.
    /// </summary>
    public IEnumerator Shooting(Vector3 targetPos, float time)
    {
        float elapsedTime = 0;
        Vector2 startingPos = startPosition;
        while (elapsedTime < time)
        {
            transform.position = Vector2.Lerp(startingPos, targetPos, (elapsedTime / time));
            transform.localScale = Vector3.Lerp(new Vector3(3f, 3f, 3f), Vector3.one, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The collider is only live for this short window, so hits register only at the end of the
        // flight and not along its path.
        collid.enabled = true;
        if(transform.parent.gameObject.GetComponent<Boss>() != null)
        {
            GetComponent<SpriteRenderer>().sortingOrder = 0;
        }else
        {
            GetComponent<SpriteRenderer>().sortingOrder = -9;
        }
        yield return new WaitForSeconds(0.1f);
        collid.enabled = false;
        // An axe that cut no pieces and missed the boss costs one life.
        if(pieceCount == 0 && !hitBoss)
        {
            GamePlayManager.Instance.OnMishit(1);
        }
        GamePlayManager.Instance.CalculateProgressPercent();
        ScreenManager.Instance.gameScreen.UpdateUI();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Hitting a bomb removes both objects and costs two lives.
        if (collision.gameObject.tag == "Bomb")
        {
            Destroy(gameObject);
            Destroy(collision.gameObject);
            GamePlayManager.Instance.OnMishit(2);
            ScreenManager.Instance.gameScreen.UpdateUI();
        }

        Boss boss = collision.gameObject.GetComponent<Boss>();
        if (boss != null)
        {
            // Setting hitBoss stops the spin in Update and suppresses the miss penalty once the
            // hit window closes.
            hitBoss = true;
            boss.CatchWeapon(this.gameObject);
            OnHitInTheBoss();
            boss.OnTakeDamage();
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Wall")
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
    /// <summary>
    /// Returns 0 + 1 + … + countOfPiece; for example, 3 gives 6.
    /// </summary>
    private int GetReceivedPoints(int countOfPiece)
    {
        int result = 0;       
        for(int i = 0; i <= countOfPiece; i++)
        {
            result += i;
        }
        return result;
    }
    private void OnHitInTheBoss()
    {
        // Removing the Rigidbody2D leaves the axe stuck where it hit instead of being moved by
        // physics; a fresh weapon is then requested from Shooter.
        GetComponent<Rigidbody2D>().Sleep();
        transform.SetParent(gameObject.transform);
        Destroy(GetComponent<Rigidbody2D>());
        Shooter.Instance.CreateNewWeapon();
    }

    /// <summary>
    /// FoodPiece calls this after incrementing pieceCount, so each cut adds the running count.
    /// Cutting three pieces adds 1 + 2 + 3 = 6 to the score.
    /// </summary>
    public void CheckDestroyedPiece()
    {
        if (pieceCount == 0)
        {        
            GamePlayManager.Instance.player.lifeCount--;
        }
        GamePlayManager.Instance.player.score += pieceCount;
        ScreenManager.Instance.gameScreen.UpdateUI();
    }
    public void Delete()
    {
        StopCoroutine(shooting);
        Destroy(gameObject);
    }
}
