/*
 * Holds the player's runtime stats. Start stores zero or an empty name for any missing PlayerPrefs
 * key, then loads the name, gold, highest level and boss-fight count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public int level;
    public int theHighestLevel;
    public int lifeCount;
    public int score;
    public int gold;
    public int bossFight;
    public string playerName;
    void Start()
    {
        if (!PlayerPrefs.HasKey("score"))
        {
            PlayerPrefs.SetInt("score", 0);
        }
        if (!PlayerPrefs.HasKey("gold"))
        {
            PlayerPrefs.SetInt("gold", 0);
        }
        if (!PlayerPrefs.HasKey("level"))
        {
            PlayerPrefs.SetInt("level", 0);
        }
        if (!PlayerPrefs.HasKey("bossFight"))
        {
            PlayerPrefs.SetInt("bossFight", 0);
        }
        if (!PlayerPrefs.HasKey("playerName"))
        {
            PlayerPrefs.SetString("playerName", string.Empty);
        }

        playerName = PlayerPrefs.GetString("playerName");
        // Score is never loaded from storage; each session starts at 0 even though a "score" key
        // is seeded.
        score = 0;
        gold = PlayerPrefs.GetInt("gold");
        theHighestLevel = PlayerPrefs.GetInt("level");
        bossFight = PlayerPrefs.GetInt("bossFight");
    }

   /// <summary>
   /// Resets for a new run to two lives and zero score; gold and level progress are kept.
   /// </summary>
   public void ResetPlayerData()
    {
        lifeCount = 2;
        score = 0;
    }
 
}
