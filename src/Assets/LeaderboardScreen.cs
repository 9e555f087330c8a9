/*
 * Fills three leaderboard panels (top score, top level and boss fight) with rows fetched through
 * GameSparkesManager. Each Get method passes a board key and attribute name. Its callback clones
 * leaderboardItemPrefab under the matching content object for each returned item. Fetching appends
 * rows without clearing, so the matching Hide method must run before the next fetch, or rows
 * repeat. That method deactivates the panel and destroys its rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaderboardScreen : BaseScreen
{
    public GameObject leaderboardItemPrefab;

    public GameObject topScoreLeaderboard;
    public GameObject topLevelLeaderboard;
    public GameObject bossFightLeaderboard;

    public GameObject topScoreLeaderboardContent;
    public GameObject topLevelLeaderboardContent;
    public GameObject bossFightLeaderboardContent;

    public List<LeaderBoardItem> topScoreItems;
    public List<LeaderBoardItem> topLevelItems;
    public List<LeaderBoardItem> bossFightItems;

    /// <summary>
    /// Key and attribute strings sent to GetLeaderboardData, one pair per panel.
    /// </summary>
    private string topScoreKey = "HIGH_SCORE_LB";
    private string topLevelKey = "LEVEL_LB";
    private string bossFightKey = "BOSS_FIGHT_LB";

    private string scoreAttribute = "SCORE_ATTR";
    private string topLevelAttribute = "LEVEL_ATTR";
    private string bossFightAttribute = "BOSS_FIGHT_ATTR";

    public void GetTopScoreLeaderBoardData()
    {
        GameSparkesManager.Instance.GetLeaderboardData(topScoreKey, scoreAttribute, (List<LeaderBoardItem> items) => 
        { 
            InstantiateLeaderboardItems(items, topScoreLeaderboardContent);
        });
    }
    
    public void GetTopLevelLeaderBoardData()
    {
        GameSparkesManager.Instance.GetLeaderboardData(topLevelKey, topLevelAttribute, (List<LeaderBoardItem> items) => 
        { 
            InstantiateLeaderboardItems(items, topLevelLeaderboardContent);
        });
    }
    
    public void GetBossFightLeaderBoardData()
    {
            GameSparkesManager.Instance.GetLeaderboardData(bossFightKey, bossFightAttribute, (List<LeaderBoardItem> items) =>
            {
                InstantiateLeaderboardItems(items, bossFightLeaderboardContent);
            });
    }

    /// <summary>
    /// Each returned item's values are copied into a fresh prefab instance, which then draws
    /// itself. An instance without a LeaderBoardItem component is still added as an unfilled row,
    /// and an empty list adds nothing.
    /// </summary>
    public void InstantiateLeaderboardItems(List<LeaderBoardItem> items, GameObject leaderboard)
    {
        foreach (LeaderBoardItem item in items)
        {
            GameObject itemObject = Instantiate(leaderboardItemPrefab, leaderboard.transform);
            LeaderBoardItem leaderboardItem = itemObject.GetComponent<LeaderBoardItem>();
            if (leaderboardItem != null)
            {
                leaderboardItem.ReplaceFieldsValue(item);
                leaderboardItem.SetItemUI();
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the children being enumerated stay in place
    /// during the loop.
    /// </summary>
    public void ClearLeaderBoard(GameObject leaderboard)
    {
        foreach (Transform child in leaderboard.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void HideTopScoreLeaderboard()
    {
        topScoreLeaderboard.SetActive(false);
        ClearLeaderBoard(topScoreLeaderboardContent);
    }

    public void HideTopLevelLeaderboard()
    {
        topLevelLeaderboard.SetActive(false);
        ClearLeaderBoard(topLevelLeaderboardContent);
    }

    public void HideBossFightLeaderboard()
    {
        bossFightLeaderboard.SetActive(false);
        ClearLeaderBoard(bossFightLeaderboardContent);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
