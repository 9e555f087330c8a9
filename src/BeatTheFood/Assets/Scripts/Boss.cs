/*
 * Holds the boss's health and reacts to each axe hit. Every hit removes a fixed 100 health, adds
 * one point to the score, and restarts a smooth tween of the health slider. When health drops to
 * zero or below, a timed sequence runs: dishes and death effects are spawned, the boss's visuals
 * and collider are removed, and a brief block screen is shown. After that, GameManager is told
 * about the win and the boss object is destroyed. Axes that hit are parented to the boss, so they
 * vanish together with it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Boss : MonoBehaviour
{
    public float health;
    private float maxHealth;
    private float damage = 100;
    public Animator anim;
    public Slider healhtbar;
    public AudioSource soundSource;
    [SerializeField] private AudioSource deathSound;
    public float timeForSmoothUpdateSlider;
    public GameObject[] bossDeathPrefabs;
    public GameObject[] brokenDishes;
    private Coroutine healthbarUpdate;
    private void Start()
    {
        // The inspector value is the full health, and it is the base of the slider ratio.
        maxHealth = health;
        healhtbar.value = 1;
    }
    public void OnTakeDamage()
    {
        health -= damage;

        // Only one tween runs at a time. A new hit restarts the tween from the slider's current
        // value, so quick hits do not fight over the slider.
        if (healthbarUpdate != null)
        {
            StopCoroutine(healthbarUpdate);
        }
        healthbarUpdate = StartCoroutine(UpdateHealthbar());

        GamePlayManager.Instance.player.score++;
        ScreenManager.Instance.gameScreen.UpdateUI();
        SettingsManager.Instance.PlayPeekVibration();
        if (health <= 0)
        {
            if (SettingsManager.Instance.isSoundTurnedOn)
            {
                deathSound.Play();
            }
            StartCoroutine(OnBossDefeated());
        }
        else if (SettingsManager.Instance.isSoundTurnedOn)
        {
            soundSource.Play();
        }
    }

    public IEnumerator UpdateHealthbar()
    {
        float elapsedTime = 0;
        float startingPos = healhtbar.value;

        while (elapsedTime < timeForSmoothUpdateSlider)
        {
            // The tween moves from where the slider was toward health/maxHealth. With max 300, the
            // first hit goes from 1 to 200/300 ≈ 0.67.
            healhtbar.value = Mathf.Lerp(startingPos, (health/maxHealth), (elapsedTime / timeForSmoothUpdateSlider));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }
    private IEnumerator OnBossDefeated()
    {
        GamePlayManager.Instance.shootPanel.SetActive(false);
        GenerateBrokenDishes();
        // The children include the axes caught by CatchWeapon, so they are cleared along with the
        // boss's other parts.
        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }
        // The sprite and collider are removed right away so the boss vanishes and can't be hit
        // again while the sequence below waits.
        Destroy(GetComponent<SpriteRenderer>());
        Destroy(GetComponent<PolygonCollider2D>());
        for(int i = 0; i< bossDeathPrefabs.Length; i++)
        {
            Instantiate(bossDeathPrefabs[i], transform.position, transform.rotation);
        }
        
        yield return new WaitForSeconds(1.5f);
        ScreenManager.Instance.blockScreen.SetActive(true);
        yield return new WaitForSeconds(1f);
        ScreenManager.Instance.blockScreen.SetActive(false);
        OnDeath();
    }
    public void GenerateBrokenDishes()
    {
        if(brokenDishes != null)
        {
            for(int i = 0; i < brokenDishes.Length; i++)
            {
                Instantiate(brokenDishes[i], transform.position, transform.rotation);
            }
        }
        else
        {
            Debug.Log("Boss without dishes!");
        }
    }
    public void OnDeath()
    {
        GameManager.Instance.OnBossDefeated();
        PlayerPrefs.SetString("FirstLaunch", "true");
        Destroy(gameObject);
    }

    public void CatchWeapon(GameObject collisionObject)
    {
        collisionObject.transform.SetParent(gameObject.transform);
    }
}
